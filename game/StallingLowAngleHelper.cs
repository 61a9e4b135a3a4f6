/*
 * Like the stalling helper, but the fixed pitch is +90. It looks for the AIRPLANE only at Start
 * and never destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class StallingLowAngleHelper : MonoBehaviour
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
			transform.forward = thePlane.forward;
			Quaternion rotation = transform.rotation;
			rotation.x = 0;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.z = 0;
			transform.rotation = rotation;
			Vector3 localEulerAngles = transform.localEulerAngles;
			// Applied after pitch and roll are cleared, so only the plane's heading carries into
			// the final rotation.
			localEulerAngles.x = 90;
			transform.localEulerAngles = localEulerAngles;
		}
	}
}
