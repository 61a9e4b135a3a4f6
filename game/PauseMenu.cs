/*
 * Draws a pause menu with confirmation, stats and graphics screens over a darkened backdrop. The
 * static comp exposes the instance, and setting showUI opens the menu. FixedUpdate holds
 * Time.timeScale at zero while showUI is true and at the starting time scale otherwise, with alpha
 * following. OnGUI picks one screen from four flags, checked in the order restart, end-flight,
 * stats, graphics, showing the main screen when none is set. Buttons set or clear these flags,
 * reload the level or load another scene. Layout rectangles are written for a 960×640 reference
 * screen and scaled by a GUI matrix.
 */
using System;
using UnityEngine;
[Serializable]
public class PauseMenu : MonoBehaviour
{
	public	GUISkin	uiSkin;
	public	Texture2D	black;
	public	bool	showUI;
	public	float	alpha;
	[NonSerialized]
	public static	PauseMenu	comp;
	private	bool	endFlightFlag;
	private	bool	restartFlag;
	private	bool	gamecenter;
	private	bool	graphicsFlag;
	private	AchievementTracker	at;
	private	FlightControllerV2	fc;
	/// <summary>
	/// Starting time scale from a FlightControllerV2 on the same object, otherwise 1.
	/// </summary>
	private	float	originalTimeScale = 1;
	private	GameObject	silverLining;
	private	float	originalWidth = 960;
	private	float	originalHeight = 640;
	private	Vector3	scale;
	private	Matrix4x4	svMat;
	public virtual void Awake ()
	{
		if ((GetComponent (typeof(FlightControllerV2)) as FlightControllerV2) != null) {
			fc = GetComponent (typeof(FlightControllerV2)) as FlightControllerV2;
			originalTimeScale = fc.speed.timeScale;
		}
		comp = this;
		showUI = false;
		// Resetting here means a level loaded from the frozen menu begins at normal speed.
		Time.timeScale = originalTimeScale;
		at = gameObject.GetComponent (typeof(AchievementTracker)) as AchievementTracker;
		silverLining = GameObject.Find ("_SilverLiningSky");
	}
	public virtual void FixedUpdate ()
	{
		// FixedUpdate stops running while the time scale is zero, so every button that closes the
		// menu restores Time.timeScale itself.
		if (showUI) {
			Time.timeScale = 0;
			alpha = 1;
		} else {
			Time.timeScale = originalTimeScale;
			alpha = 0;
		}
	}
	/// <summary>
	/// Saves GUI.matrix and scales to the reference size: on 1920×1280 the scale is (2,2,1), so
	/// x=280 draws at 560. EndGUIMatrix must follow to restore it.
	/// </summary>
	public virtual void SetupGUIMatrix ()
	{
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		svMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
	}
	public virtual void EndGUIMatrix ()
	{
		GUI.matrix = svMat;
		// Also resets GUI.color, undoing the alpha tint set in OnGUI.
		GUI.color = Color.white;
	}
	public virtual void OnGUI ()
	{
		if (showUI && alpha > 0) {
			var color = GUI.color;
			color.a = 0.8f * alpha;
			GUI.color=color;
			// Drawn before the matrix is applied, so this Rect is in real screen pixels.
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), black);
			var color2 = GUI.color;
			color2.a = 1.0f * alpha;
			GUI.color=color2;
			SetupGUIMatrix ();
			GUI.skin = uiSkin;
			Rect box;
			// The tall box fits the main screen's buttons. graphicsFlag is not tested, so the
			// graphics screen also gets the tall box.
			if (!endFlightFlag && !gamecenter && !restartFlag) box = new Rect (280f, 85f, 400f, 490f); else box = new Rect (280f, 185f, 400f, 270f);
			GUI.Box (box, String.Empty);
			// With the tall box: title (290,95,380,40), label at y 135, first button
			// (300,215,360,50), second button at y 285.
			var boxTitle = box;
			boxTitle.x += 10;
			boxTitle.width -= 20;
			boxTitle.y += 10;
			boxTitle.height = 40f;
			var boxLabel = boxTitle;
			boxLabel.y += 40;
			var boxButton = boxLabel;
			boxButton.y += 80;
			boxButton.x += 10;
			boxButton.width -= 20;
			boxButton.height = 50;
			var boxButton2 = boxButton;
			boxButton2.y += 70;
			GUI.Label (boxTitle, "Game Paused");
			if (!endFlightFlag && !gamecenter && !restartFlag && !graphicsFlag) {
				GUI.Label (boxLabel, "Tap 'Resume' to unpause the game. Tap 'End Flight' to select a new aircraft. You may also recalibrate the accelerometer and adjust graphics.", uiSkin.customStyles [0]);
				if (GUI.Button (boxButton, "Resume")) {
					if (audio && audio.enabled) audio.Play ();
					showUI = false;
					Time.timeScale = originalTimeScale;
					alpha = 0;
					endFlightFlag = false;
				}
				// Only sets the flag; the confirmation screen is drawn from the next OnGUI pass.
				if (GUI.Button (boxButton2, "Restart Flight")) restartFlag = true;
				var boxButton3 = boxButton2;
				boxButton3.y += 70;
				if (GUI.Button (boxButton3, "Recalibrate")) {
					if (audio && audio.enabled) audio.Play ();
					showUI = false;
					Time.timeScale = originalTimeScale;
					alpha = 0;
					// DontRequireReceiver keeps these messages from logging an error when nothing
					// handles them.
					SendMessage ("setCalibration", SendMessageOptions.DontRequireReceiver);
					BroadcastMessage ("UpdateCalibrations", SendMessageOptions.DontRequireReceiver);
				}
				var boxButton5 = boxButton3;
				boxButton5.y += 70;
				// Stats and Graphics share one row: a 360-wide button becomes two of 178, with the
				// second offset by 182, leaving a 4-pixel gap.
				boxButton5.width *= 0.5f;
				boxButton5.width -= 2;
				if (GUI.Button (boxButton5, "Stats")) gamecenter = true;
				var boxButton6 = boxButton5;
				boxButton6.x += (boxButton5.width + 4);
				if (GUI.Button (boxButton6, "Graphics")) graphicsFlag = true;
				var boxButton4 = boxButton3;
				// Two rows below Recalibrate, under the Stats/Graphics row.
				boxButton4.y += 140;
				if (GUI.Button (boxButton4, "End Flight")) endFlightFlag = true;
			} else if (restartFlag == true) {
				GUI.Label (boxLabel, "Are you sure you want to restart this flight?", uiSkin.customStyles [0]);
				if (GUI.Button (boxButton, "Yes")) {
					showUI = false;
					Time.timeScale = originalTimeScale;
					alpha = 0;
					Application.LoadLevel (Application.loadedLevelName);
				}
				if (GUI.Button (boxButton2, "No")) restartFlag = false;
			} else if (endFlightFlag == true) {
				GUI.Label (boxLabel, "Are you sure you want to end this flight and return to the Main Menu?", uiSkin.customStyles [0]);
				if (GUI.Button (boxButton, "Yes")) {
					showUI = false;
					Time.timeScale = originalTimeScale;
					alpha = 0;
					Application.LoadLevel ("BlackToMainMenu");
				}
				if (GUI.Button (boxButton2, "No")) endFlightFlag = false;
			} else if (gamecenter == true) {
				GUI.Label (boxLabel, String.Concat ("You have currently flown ", at.flightMiles.distanceThisLevel.ToString ("F2"), " Flight Miles.\n", "You have a total of ", at.flightMiles.totalFlightMiles.ToString ("F2"), " Flight Miles.\n"), uiSkin.customStyles [0]);
				if (GUI.Button (boxButton2, "Back")) gamecenter = false;
			} else if (graphicsFlag == true) {
				GUI.Label (boxLabel, String.Concat ("Current graphics tier is \"", Platform.tier, "\". select below to change (this will restart the level)"), uiSkin.customStyles [0]);
				var levelRefresh = false;
				var boxButton7 = boxButton;
				boxButton7.y -= 20;
				// The tier must differ for a reload, so tapping the current tier does nothing.
				if (GUI.Button (boxButton7, "High") && Platform.tier != "high") {
					Platform.tier = "high";
					levelRefresh = true;
				}
				var highOn = (Platform.tier == "high");
				var boxTog = boxButton7;
				boxTog.x += 10;
				boxTog.y += 15.0f;
				boxTog.width = 50;
				// Return value is discarded, so these toggles only show which tier is active.
				GUI.Toggle (boxTog, highOn, String.Empty);
				var boxButton8 = boxButton7;
				boxButton8.y += 65;
				if (GUI.Button (boxButton8, "Standard") && Platform.tier != "standard") {
					Platform.tier = "standard";
					levelRefresh = true;
				}
				var standardOn = (Platform.tier == "standard");
				var boxTog2 = boxTog;
				boxTog2.y = boxButton8.y + 15;
				GUI.Toggle (boxTog2, standardOn, String.Empty);
				var boxButton9 = boxButton8;
				boxButton9.y += 65;
				if (GUI.Button (boxButton9, "Low") && Platform.tier != "low") {
					Platform.tier = "low";
					levelRefresh = true;
				}
				var lowOn = (Platform.tier == "low");
				var boxTog3 = boxTog;
				boxTog3.y = boxButton9.y + 15;
				GUI.Toggle (boxTog3, lowOn, String.Empty);
				if (levelRefresh == true) {
					showUI = false;
					graphicsFlag = false;
					Time.timeScale = originalTimeScale;
					alpha = 0;
					// The new tier is saved before scene index 9 is loaded.
					PlayerPrefs.SetString ("FULV.GRAPHICS", Platform.tier);
					Application.LoadLevel (9);
				}
				var boxLabel2 = boxLabel;
				boxLabel2.y += 250;
				// Reports clouds on only when the tier is high and the clouds flag is set.
				GUI.Label (boxLabel2, String.Concat ("Clouds are ", (Platform.tier == "high" && Platform.clouds == true) ? "on" : "off"), uiSkin.customStyles [0]);
				if (Platform.tier == "high") {
					var boxButton10 = boxButton9;
					boxButton10.y = boxLabel2.y + 30;
					if (GUI.Button (boxButton10, Platform.clouds == false ? "Turn Clouds On" : "Turn Clouds Off")) {
						// Flips the flag, stores it as 0 or 1, and tells the sky object to hide or
						// show clouds.
						Platform.clouds = ((Platform.clouds == true) ? false : true);
						PlayerPrefs.SetInt ("FULV.CLOUDS", Platform.clouds == false ? 0 : 1);
						if (silverLining) silverLining.SendMessage (Platform.clouds == false ? "RemoveClouds" : "ShowClouds");
					}
				}
				var boxButton11 = boxButton;
				boxButton11.y += 280;
				if (GUI.Button (boxButton11, "Back")) graphicsFlag = false;
			}
			EndGUIMatrix ();
		}
	}
}
