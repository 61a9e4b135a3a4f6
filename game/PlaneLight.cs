/*
 * Switches on the required Light when the object wakes, then removes this component.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(Light)), Serializable]
public class PlaneLight
	:
	MonoBehaviour
{
	public virtual  void Awake()
	{
		gameObject.light.enabled = true;
		UnityEngine.Object.Destroy(this);
	}
}
