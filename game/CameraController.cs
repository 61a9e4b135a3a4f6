/*
 * Awake stores this instance in cc and clears the crash flag; each LateUpdate steps cameraMode
 * once when changeMode is 1, then snaps the camera onto the object named AIRPLANE until Crash is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour
{
	[System.NonSerialized]
	public static CameraController cc;
	[System.NonSerialized]
	public static int changeMode;
	private static bool crashed;

	public CameraMode cameraMode;
	private Transform thePlane;

	public virtual void Awake()
	{
		cc = this;
		crashed = false;
	}

	public virtual void Start()
	{
		if (GameObject.Find("AIRPLANE") != null)
		{
			thePlane = GameObject.Find("AIRPLANE").transform;
		}
	}

	public virtual void LateUpdate()
	{
		if (changeMode == 1)
		{
			// Tower wraps back to Chase; any other mode moves to the next enum value.
			cameraMode = cameraMode == CameraMode.Tower ? CameraMode.Chase : cameraMode + 1;
			changeMode = 0;
		}

		if (!crashed && thePlane != null)
		{
			transform.position = thePlane.position;
			transform.rotation = thePlane.rotation;
		}
	}

	public static void Crash()
	{
		crashed = true;
	}
}
