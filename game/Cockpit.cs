/*
 * Drives a cockpit overlay and its gauges. Start records the overlay's resting position as the
 * shown pose, derives a hidden pose pushed back and down from it, sets the speed dial face and
 * scale, and leaves the overlay hidden. Each LateUpdate reads the camera mode and slides the
 * overlay toward one pose or the other. While the overlay is shown, it also turns the pointers and
 * moves the pitch ladder from values in the gauge objects.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Cockpit : MonoBehaviour
{
	[System.NonSerialized]
	public static Cockpit comp;
	 
	public bool isActive;
	public bool dontUseCockpitForThisPlane;

	public Transform plane;
	public CockpitPanel panel;
	public CockpitTransition transition;
	public CockPitSpeed speed;
	public CockPitAltitude altitude;
	public CockPitCompass compass;
	public CockPitHorizon horizon;	
	
	public void Awake () {
		comp = this;
		
		if(Screen.width == 1136 && Screen.height == 640)
		{
			Debug.Log("Fixing Cockpit view for iPhone5 resolution (1136x640)");
			// Awake runs before Start, so Start records this adjusted position as the shown pose.
			transform.localPosition = transition.iPhone5StartPosition;
		}
	}
	
	public void Start () {
	
		if(GameObject.Find("AIRPLANE") != null)
			plane = GameObject.Find("AIRPLANE").transform;

		transition.startPosition = transform.localPosition;
		// The hidden pose is zoomAmount further back in z and 1.5 times zoomAmount lower in y; for
		// example, zoomAmount 2 from (0,0,5) gives (0,-3,3).
		Vector3 position = transform.localPosition;
		position.z = transform.localPosition.z - transition.zoomAmount;
		transform.localPosition = position;
		position = transform.localPosition;
		position.y = transform.localPosition.y - (transition.zoomAmount * 1.5f);
		transform.localPosition = position;
		transition.endPosition = transform.localPosition;
			
		isActive = false;
		
		if (horizon.pitchTrans != null) horizon.originalYpos = horizon.pitchTrans.localPosition.y;
				
		
		// With no material, neither branch runs and the speed scale keeps its serialized values.
		if(panel.use550mph == true && panel.material != null) 
		{
			panel.material.mainTexture = Resources.Load(panel.path550mph) as Texture2D;
			speed.maxSpeed = 600;
			speed.maxClamp=550;
		}
		else if (panel.use550mph == false && panel.material != null)
		{
			panel.material.mainTexture = Resources.Load(panel.path200mph) as Texture2D;
			speed.maxSpeed = 240;
			speed.maxClamp=220;
		}
		
		
		if(dontUseCockpitForThisPlane) gameObject.SetActiveRecursively(false);		
	}
	
	
	public void LateUpdate () {
		if(CameraController.cc != null && CameraController.cc.cameraMode == CameraMode.Cockpit)
			isActive = true;
		else isActive = false;

		
		if(!isActive && plane != null)
		{
			// Lerp by deltaTime times speed closes a fixed fraction of the gap each frame, so the
			// overlay eases in and never lands exactly.
			transform.localPosition = Vector3.Lerp(transform.localPosition, transition.endPosition, Time.deltaTime * transition.speed);
		}
		else if(isActive && plane != null)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, transition.startPosition, Time.deltaTime * transition.speed);
			

			// Speed is clamped to [0, maxClamp], then scaled by maxRotation/maxSpeed. With 220 and
			// 240, a speed of 300 reads as 220/240 of maxRotation.
			speed.destinationAngle = Mathf.Clamp(speed.current, 0, speed.maxClamp) * 1f / speed.maxSpeed * speed.maxRotation;	
			Vector3 angles = speed.pointer.localEulerAngles;
			angles.z = speed.destinationAngle;
			angles.y = 0;
			angles.x = 0;
			speed.pointer.localEulerAngles = angles;

			
			altitude.hundredsHelper = altitude.current;
			// The modulo keeps only the part below 1000, so 2350 turns this pointer 350/1000 of
			// maxRotation.
			if(altitude.hundredsHelper >= 1000) altitude.hundredsHelper = altitude.hundredsHelper % 1000;
			altitude.destinationAngleHundreds = altitude.hundredsHelper * 1f / 1000 * altitude.maxRotation;
			angles = altitude.pointer.localEulerAngles;
			angles.z = altitude.destinationAngleHundreds;
			angles.y = 0;
			angles.x = 0;
			altitude.pointer.localEulerAngles = angles;
			
			altitude.destinationAngle = Mathf.Clamp(altitude.current, 0, altitude.maxSpeed) * 1f / altitude.maxSpeed * altitude.maxRotation;
			angles = altitude.smallPointer.localEulerAngles;
			angles.z = altitude.destinationAngle;
			angles.y = 0;
			angles.x = 0;
			altitude.smallPointer.localEulerAngles = angles;

			
			angles = compass.pointer.localEulerAngles;
			angles.z = compass.current;
			angles.y = 0;
			angles.x = 0;
			compass.pointer.localEulerAngles = angles;
			
			
			angles = horizon.wingTrans.localEulerAngles;
			angles.z = horizon.wingRot;
			angles.y = 0;
			angles.x = 0;
			horizon.wingTrans.localEulerAngles = angles;

			
			//horizon

			horizon.pitch = Mathf.Clamp(horizon.pitch * horizon.pitchMultiplier, (horizon.maxPitch * -1), horizon.maxPitch);			
			horizon.lerpPitch = Mathf.MoveTowards(horizon.lerpPitch, horizon.pitch, Time.deltaTime * horizon.lerpSpeed);
			// Snapping the ladder to its parent resets its local position each frame, so the y
			// shift below is set fresh rather than piled onto last frame's.
			horizon.pitchTrans.rotation = horizon.pitchTrans.parent.rotation;
			horizon.pitchTrans.position = horizon.pitchTrans.parent.position;
			Vector3 pitchPosition = horizon.pitchTrans.localPosition;
			pitchPosition.y = horizon.pitchTrans.localPosition.y + ((horizon.lerpPitch / 20 * horizon.moveMaxY) + horizon.pitchOffset);
			horizon.pitchTrans.localPosition = pitchPosition;
		}
	}
	
}
