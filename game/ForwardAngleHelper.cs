/*
 * Each LateUpdate this object copies the position and rotation of the object named AIRPLANE, then
 * clears the pitch angle and keeps yaw and roll.
 */
using UnityEngine;

[System.Serializable]
public class ForwardAngleHelper : MonoBehaviour
{
	private Transform thePlane;

	public virtual void Start()
	{
		if (GameObject.Find("AIRPLANE") != null)
		{
			thePlane = GameObject.Find("AIRPLANE").transform;
		}
		// Detaching from the parent makes localRotation equal the world rotation, so the Euler
		// edit below works in world terms.
		transform.parent = null;
	}

	public virtual void LateUpdate()
	{
		if (thePlane != null)
		{
			transform.position = thePlane.position;
			transform.rotation = thePlane.rotation;
			Quaternion localRotation = transform.localRotation;
			Vector3 eulerAngles = localRotation.eulerAngles;
			// Setting the Euler x angle to zero flattens the pitch while keeping the heading and
			// bank.
			eulerAngles.x = 0;
			localRotation.eulerAngles = eulerAngles;
			transform.localRotation = localRotation;
		}
	}
}
