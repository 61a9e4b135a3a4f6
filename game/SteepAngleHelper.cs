/*
 * Keeps this object 10 units directly above the AIRPLANE each LateUpdate and leaves its rotation
 * unchanged.
 */
using UnityEngine;

[System.Serializable]
public class SteepAngleHelper : MonoBehaviour
{
	private Transform thePlane;

	public virtual void Start()
	{
		if (GameObject.Find("AIRPLANE") != null)
		{
			thePlane = GameObject.Find("AIRPLANE").transform;
		}
		transform.parent = null;
	}

	public virtual void LateUpdate()
	{
		if (thePlane != null)
		{
			transform.position = thePlane.position;
			// Adds a fixed 10 units to the height just copied, so a plane at y 100 puts this
			// object at y 110.
			Vector3 position = transform.position;
			position.y = transform.position.y + 10;
			transform.position = position;
		}
	}
}
