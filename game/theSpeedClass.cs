/*
 * Serializable groups of settings and state for flight: speed, stall and take-off values, GUI
 * skins, timers and cockpit choice, gear and flap state with their image paths, engine audio
 * smoothing and gravity tweaks. All of these classes hold only fields with defaults set here; none
 * has methods.
 */
using UnityEngine;
using System;

[Serializable]
public class theSpeedClass
{
	public float current;

	/// <summary>
	/// These initializers apply only where no serialized value exists; values saved on a scene or
	/// prefab override them.
	/// </summary>
	public float acceleration = 8;

	public float groundAcceleration = 36;

	public float multiplyer = 1;    // manual multiplyer. 1 = no changes

	public float uiMultiplyer = 0.21f;	  // used to display the in-game UI speed

	public bool idle;

	public float uiCurrent;     // the speed that is displayed on the UI to the player

	public float mph;

	public float stallSpeed = 115;   // defines at which speed the plane is going to stall when flying

	public float stallOffset;

	public float takeOffSpeed = 125;

	public float turnIntensity = 1;

	public float audioCurrent;    // separate speed handling for the audio processing

	public float audioSpeed = 200;   // like the above
}
[Serializable]
public class GameGUI
{
	public float vSliderValue;

	public Transform gameObjectGUI;

	public GUISkin customSkin;
	public GUISkin speedSkin;

	public Texture2D statusBox;
	public Texture2D uiBackground;

	public float altitudeOffset = 4822;

	public float showUIForXsecs = 3;
	public float touchTimer;
	public float alpha;

	public float changingCamera;
	public float buttonBlock;

	public CameraController cam;
	public float camStatus;

	public bool showMap;

	public bool calibrationUI = true;
	public GUISkin calibrationSkin;

	public Renderer[] deactivateRenderersAtStart;

	public Cockpit cockpit;
	public bool use550mphCockpit;

	public GUITexture gearsUI;
	public bool fixGearUIOffset;
	public int gearsUIOffset;
}
[Serializable]
public class GearsAndFlaps
{
	public float originalMultiplyer;
	public float calculatedMultiplyer;

	public float gearButtonBlock;
	public float flapsButtonBlock;

	public bool gear;
	public bool flaps;

	public GearSetupV2 gearSetup;

	public FlapSetupV2 flapSetup;

	public Rect mainRect;
	public Rect flapsRect;
	public Rect gearRect;

	public GearsAndFlapsPaths paths;
}
[Serializable]
public class GearsAndFlapsPaths    // Resources paths of the gear and flaps images
{
	public string flapsOffGearOff;
	public string flapsOffGearOn;
	public string flapsOnGearOn;
	public string flapsOnGearOff;
}
[Serializable]
public class EngineAudio
{
	public float idle;
	public float smoother = 2;
}
[Serializable]
public class GravityEngine
{
	public float mass = 50;
	public bool applyGravityTweaks = true;
	public float originalMultiplyer;
	public float originalAcceleration;
	public float planeAngle;

	public bool isClimbing;
	public bool isDiving;

	public float climbPercentage = 90;
	public float divePercentage = 60;

	public bool useAltDiveAlgorithm;
	public float altDiveValue;

	public float multiplyerIntensity = 1f;
	public float accelerationIntensity = 0.05f;

	public float pitchAcceleration;
	public float verticalDropSpeed = 1497;
	public float verticalClimbSpeed = 501;

	public float constantForce;
	public float invertedForce;
	public float throttleRatio;

	public float cfBalance = 58;

	public float cfIntensity = 0.5f;

	public float accelMod;
	public float dropIntensity = 30;

	public bool stall;
	public float stallUI;
}
