/*
 * Holds a car's renderer and collider references; it has no methods.
 */
using UnityEngine;

[System.Serializable]
public class MovingCars : MonoBehaviour
{
	public Renderer theRenderer;
	public Collider theCollider;
}
