/*
 * Shows a full-screen map overlay with a blip for the aircraft and an optional waypoint blip, and
 * freezes game time while the map is visible. Start finds the object named AIRPLANE and its flight
 * controller, then reads four reference transforms to get the map's world bounds. Each LateUpdate
 * checks the controller's ui.showMap flag; when it is set, the map is shown and world x/z
 * positions are projected into the map texture's pixel rectangle. OnGUI turns the whole screen
 * into a button that closes the map and starts a countdown that restores the time scale.
 */
using UnityEngine;
using System;
[Serializable]
public class MapController : MonoBehaviour
{
	public	Transform	target;
	public	Transform	tracker;
	public	GUITexture	blip;
	public	GUISkin	guiSkin;
	private	FlightController	theFlightController;
	private	FlightControllerV2	theFlightControllerV2;
	/// <summary>
	/// Countdown started when the map is closed; while it is positive, LateUpdate reapplies
	/// currentTimeScale each frame.
	/// </summary>
	private	float	unPause;
	private	bool	showMap;
	/// <summary>
	/// Time scale to restore after the map; refreshed from FlightControllerV2 each frame when that
	/// controller exists, otherwise it stays 1.
	/// </summary>
	private	float	currentTimeScale = 1;
	public	MapReferences	references;
	public	MapSetup	map;
	public	MapWayPointSetup	waypoint;
	public virtual void Awake ()
	{
		transform.parent = null;
		SetMapSize ();
	}
	/// <summary>
	/// Stretches this object's GUITexture over the whole screen; also called every LateUpdate in
	/// the editor so resizing the game view is followed.
	/// </summary>
	public virtual void SetMapSize ()
	{
		if (guiTexture != null) {
			var pixelInset = guiTexture.pixelInset;
			pixelInset.width = Screen.width;
			guiTexture.pixelInset=pixelInset;
			var pixelInset2 = guiTexture.pixelInset;
			pixelInset2.height = Screen.height;
			guiTexture.pixelInset=pixelInset2;
		}
	}
	public virtual void Start ()
	{
		// If no AIRPLANE exists, neither controller is assigned and LateUpdate does nothing.
		if (GameObject.Find ("AIRPLANE") != null) {
			target = GameObject.Find ("AIRPLANE").transform;
			if ((GameObject.Find ("AIRPLANE").GetComponent (typeof(FlightController)) as FlightController) != null) theFlightController = GameObject.Find ("AIRPLANE").GetComponent (typeof(FlightController)) as FlightController;
			if ((GameObject.Find ("AIRPLANE").GetComponent (typeof(FlightControllerV2)) as FlightControllerV2) != null) theFlightControllerV2 = GameObject.Find ("AIRPLANE").GetComponent (typeof(FlightControllerV2)) as FlightControllerV2;
		}
		map.left = references.left.position.x;
		map.right = references.right.position.x;
		map.top = references.top.position.z;
		map.bottom = references.bottom.position.z;
		map.xDistance = map.right - map.left;
		// Top minus bottom, so it is positive when top lies at the larger z: top z=500, bottom
		// z=-500 gives (-500-500)*-1 = 1000.
		map.yDistance = (map.bottom - map.top) * -1;
		// The waypoint blip starts hidden and is enabled only while the map is open and a waypoint
		// target is set.
		if (waypoint.blipTex != null) waypoint.blipTex.enabled = false;
	}
	public virtual void LateUpdate ()
	{
		if (Application.isEditor) SetMapSize ();
		if (target != null && blip != null) if (theFlightController != null || theFlightControllerV2 != null) {
				if (theFlightControllerV2 != null) currentTimeScale = theFlightControllerV2.speed.timeScale;
				if (unPause > 0) {
					unPause -= Time.deltaTime;
					Time.timeScale = currentTimeScale;
				} else unPause = 0;
				// While open, time is forced to zero every frame; otherwise the map and both blips
				// are hidden.
				if (showMap) Time.timeScale = 0; else {
					guiTexture.enabled = false;
					blip.enabled = false;
					if (waypoint.target != null) waypoint.blipTex.enabled = false;
				}
				// && binds tighter than ||, so either controller's flag opens the map.
				if (theFlightController != null && theFlightController.ui.showMap || theFlightControllerV2 != null && theFlightControllerV2.ui.showMap) {
					var color = guiTexture.color;
					color.a = 0.5f;
					guiTexture.color=color;
					var color2 = blip.color;
					color2.a = 1.0f;
					blip.color=color2;
					showMap = true;
					guiTexture.enabled = true;
					blip.enabled = true;
					// Scales the offset from the left bound into map pixels: map 1000 px wide,
					// xDistance 2000, blip 16 px gives 1000/(2000-32) ≈ 0.508, so a plane 1000
					// units from left lands ≈ 508 px in.
					map.blip.x = guiTexture.pixelInset.width * 1.0f / (map.xDistance - blip.pixelInset.width * 2) * (target.position.x - map.left);
					map.blip.y = guiTexture.pixelInset.height * 1.0f / (map.yDistance - blip.pixelInset.height * 2) * (target.position.z - map.bottom);
					var pixelInset3 = blip.pixelInset;
					// Clamps so the whole blip stays inside the map rectangle, from its left edge
					// to its right edge minus the blip width.
					pixelInset3.x = Mathf.Clamp (guiTexture.pixelInset.x + map.blip.x, guiTexture.pixelInset.x, guiTexture.pixelInset.x + guiTexture.pixelInset.width - blip.pixelInset.width);
					blip.pixelInset=pixelInset3;
					var pixelInset4 = blip.pixelInset;
					pixelInset4.y = Mathf.Clamp (guiTexture.pixelInset.y + map.blip.y, guiTexture.pixelInset.y, guiTexture.pixelInset.y + guiTexture.pixelInset.height - blip.pixelInset.height);
					blip.pixelInset=pixelInset4;
					if (waypoint.target != null) {
						var color3 = waypoint.blipTex.color;
						color3.a = 1.0f;
						waypoint.blipTex.color=color3;
						waypoint.blipTex.enabled = true;
						// Same projection as the aircraft blip, using the waypoint texture's size.
						waypoint.blip.x = guiTexture.pixelInset.width * 1.0f / (map.xDistance - waypoint.blipTex.pixelInset.width * 2) * (waypoint.target.position.x - map.left);
						waypoint.blip.y = guiTexture.pixelInset.height * 1.0f / (map.yDistance - waypoint.blipTex.pixelInset.height * 2) * (waypoint.target.position.z - map.bottom);
						var pixelInset5 = waypoint.blipTex.pixelInset;
						pixelInset5.x = Mathf.Clamp (guiTexture.pixelInset.x + waypoint.blip.x, guiTexture.pixelInset.x, guiTexture.pixelInset.x + guiTexture.pixelInset.width - waypoint.blipTex.pixelInset.width);
						waypoint.blipTex.pixelInset=pixelInset5;
						var pixelInset6 = waypoint.blipTex.pixelInset;
						pixelInset6.y = Mathf.Clamp (guiTexture.pixelInset.y + waypoint.blip.y, guiTexture.pixelInset.y, guiTexture.pixelInset.y + guiTexture.pixelInset.height - waypoint.blipTex.pixelInset.height);
						waypoint.blipTex.pixelInset=pixelInset6;
					}
				}
			}
	}
	public virtual void OnGUI ()
	{
		if (showMap) {
			GUI.skin = guiSkin;
			// An empty-label button covering the screen catches a tap anywhere on the map.
			if (GUI.Button (new Rect (0, 0, Screen.width, Screen.height), String.Empty)) {
				print ("unlock map!");
				showMap = false;
				// Clearing the controller flag stops the next LateUpdate from reopening the map.
				if (theFlightController != null) theFlightController.ui.showMap = false; else if (theFlightControllerV2 != null) theFlightControllerV2.ui.showMap = false;
				// Time stays frozen for this frame; the countdown in LateUpdate then restores the
				// time scale.
				Time.timeScale = 0;
				unPause = 1.0f;
			}
		}
	}
}
