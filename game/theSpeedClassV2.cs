using UnityEngine;
using System;

/// <summary>
/// Serializable lets Unity store these public fields inside whatever component holds an instance,
/// so values edited in the Inspector replace the initializers shown here; each default is only a
/// starting value.
/// </summary>
[Serializable]
public class theSpeedClassV2
{
	public float current;

	/// <summary>
	/// acceleration and decceleration share a default of 8, while the ground pair starts far apart
	/// at 36 and 14, so the airborne and ground values are tuned as separate groups.
	/// </summary>
	public float acceleration = 8;

	public float decceleration = 8;

	public float groundAcceleration = 36;

	public float groundDeceleration = 14;

	public float multiplier = 1;    // manual multiplier. 1 = no changes

	public float uiMultiplier = 0.21f;	  // used to display the in-game UI speed

	public bool idle;
	
	public float uiCurrent;     // the speed that is displayed on the UI to the player

	public float mph;

	/// <summary>
	/// With the defaults, takeOffSpeed at 125 sits 10 above stallSpeed at 115.
	/// </summary>
	public float stallSpeed = 115;   // defines at which speed the plane is going to stall when flying

	public float stallOffset;
	
	public float takeOffSpeed = 125;

	public bool slowingDown;	// used to slowly lower the UI display speed

	public float turnIntensity = 1;

	public float rudderIntensity = 1;

	public float brake;

	public float audioCurrent;    // separate speed handling for the audio processing

	public float audioSpeed = 200;   // like the above

	public float pitchLimitation = 125;

	public float wingResistance = 0.2f;

	public float timeScale = 1;   // used in order to completely modify the game speed. 1=normal
}
[Serializable]
public class PitchOverriderV2
{
	/// <summary>
	/// currentReduction starts at zero and maxReduction at 75; nothing in this class clamps one to
	/// the other.
	/// </summary>
	public bool apply = true;
	public float maxReduction = 75;
	public float currentReduction;
}
[Serializable]
public class thePrefabsV2 
{
	public GameObject explosion;

	public GameObject splash;

	public GameObject explosianFront;

	public GameObject explosianBack;

	public GameObject explosianLeft;

	public GameObject explosianRight;

	public GameObject tireSmoke;

	public Transform[] tireLocations;

	public bool invertForward;

	public GameObject loaded;

	public bool exploded;

	public ParticleSystem[] waterSFX;
}
[Serializable]
public class GameGUIV2
{
	public FlightUI comp;

	/// <summary>
	/// minVSlider starts at zero and the other three slider bounds at 1000, so the default range
	/// runs from 0 to 1000.
	/// </summary>
	public float minVSlider;
	public float maxVSlider = 1000f;
	public float flyingVSlider = 1000f;
	public float groundedVSlider = 1000f;
	public float vSliderOffset;
	public float vSliderValue;
	public float vSliderPercentage;

	public Transform gameObjectGUI;

	public GUISkin customSkin;
	public GUISkin speedSkin;

	public Texture2D statusBox;

	public float hScrollbarValue;

	public float altitudeOffset = 4822;

	public float showUIForXsecs = 3;
	public float touchTimer;
	public float alpha;

	public float changingCamera;
	public float buttonBlock;

	public CameraController cam;
	public float camStatus;

	public bool showMap;
	public bool showGraphics;

	/// <summary>
	/// calibrationUI is the only flag in this class that starts true; the rest take the bool
	/// default of false.
	/// </summary>
	public bool calibrationUI = true;
	public GUISkin calibrationSkin;

	public Renderer[] deactivateRenderersAtStart;

	public Cockpit cockpit;
	public bool use550mphCockpit;
}
[Serializable]
public class GearsAndFlapsV2
{
	/// <summary>
	/// Neither multiplier has an initializer, so both start at zero until something assigns them.
	/// </summary>
	public float originalMultiplyer;
	public float calculatedMultiplyer;

	public float gearButtonBlock;
	public float flapsButtonBlock;

	public bool gear;

	public GearSetupV2 gearSetup;

	public FlapSetupV2 flapSetup;

	public bool playFlapAudio;
}
[Serializable]
public class FlapSetupV2
{
	public bool active;
	public bool flapsUpAtStart;

	public Transform pivotL;
	public Transform pivotR;

	/// <summary>
	/// Quaternion fields without initializers hold (0,0,0,0), which is not the identity rotation,
	/// so they must be assigned before being used as rotations.
	/// </summary>
	public Quaternion offRotationL;
	public Quaternion offRotationR;

	public Quaternion onRotationL;
	public Quaternion onRotationR;

	public AudioSource audio;
	public AudioClip movingAudio;
	public AudioClip endAudio;

	public float rotationFixer;
}
[Serializable]
public class GearSetupV2
{
	public bool active;

	public Animation animation;
	/// <summary>
	/// Animation clips are named by plain strings matched at runtime, so a renamed clip is not
	/// caught at compile time; currentAnimation and startAnimation share the same default name.
	/// </summary>
	public string currentAnimation = "Wheels Out Static";
	public string startAnimation = "Wheels Out Static";
	public string wheelsIn = "Wheels In";
	public string wheelsOut = "Wheels Out";

	public AudioSource audio;
}
[Serializable]
public class StallDetectionV2
{
	public bool activated;
	public bool stalled;
	public float stallValue;
	/// <summary>
	/// stallPeak defaults to 7, and altitudeDrop and lerpDrop both default to 30.
	/// </summary>
	public float stallPeak = 7;
	public float altitudeDrop = 30;
	public float lerpDrop = 30;
	public float lerpDropSpeed = 15;

	public Transform diveHelper;
	public Transform steepAngleHelper;
	public Transform lowAngleHelper;
	public bool isFacingSteepAngle;
	public float stallRecovery = 2;
	public float steepThreshhold = 0.4f;
	public float steepValue;

	public float speedOffset;
	public float angleOffset;
	public bool diving;

	public float stallPressure = 2;
}
[Serializable]
public class LandedV2
{
	public float planeHeight = 6.55f;
	public float planeWingspan = 5.5f;

	public bool useTakeOffMinPitch;
	public float takeOffMinPitch = -95;

	public float groundDistance;
	/// <summary>
	/// RaycastHit is a struct, so this field holds its own copy of a hit's data rather than a
	/// reference to it.
	/// </summary>
	public RaycastHit goundHit;

	public float speed;

	public Transform climbHelper;

	public float builtUpSpeed;

	public float steering;
	public float steeringMultiplier = 1;
	/// <summary>
	/// steerIgnoreThreshold of 0.025 is small next to the default steeringMultiplier of 1.
	/// </summary>
	public float steerIgnoreThreshold = 0.025f;

	public float zAngle;
	public float xAngle;
}
[Serializable]
public class LandingV2
{
	public bool landOnWater;
	public float landOnWaterRaycastDistance = 8;
	public float frontCollisionDistance;

	public bool pullingUp;

	public bool safeAngle;
	public bool safeSideAngle;
	/// <summary>
	/// safeSpeed defaults to 1501, and the landing flags start false.
	/// </summary>
	public float safeSpeed = 1501;
	public bool okToLand;

	public Transform landingHelper;

	public float collidingWithFloor;
	public float blockFloorCollide;
}
[Serializable]
public class EngineAudioV2
{
	public float volume = 0.15f;
	public float smoother = 2;
}
[Serializable]
public class GravityEngineV2
{
	public float mass = 50;
	public bool applyGravityTweaks = true;
	public float originalMultiplyer;
	public float realOriginalMultiplyer;
	public float originalAcceleration;
	public float planeAngle;

	public bool isClimbing;
	public bool isDiving;

	public float climbPercentage = 90;
	public float divePercentage = 60;

	public float diveChanger = 1f;
	public float diveMultiplier = 1;

	public float multiplyerIntensity = 1f;
	public float accelerationIntensity = 0.05f;

	public float pitchAcceleration;
	/// <summary>
	/// verticalDropSpeed and verticalClimbSpeed default to different magnitudes, 1497 and 501, so
	/// the two directions are set independently.
	/// </summary>
	public float verticalDropSpeed = 1497;
	public float verticalClimbSpeed = 501;

	public float constantForce;
	public float invertedForce;
	public float throttleRatio;

	/// <summary>
	/// cfBalance defaults to 58 and cfIntensity to 0.5.
	/// </summary>
	public float cfBalance = 58;

	public float cfIntensity = 0.5f;

	public float accelMod;
	public float dropIntensity = 30;

	public bool stall;
	public float stallUI;
}
[Serializable]
public class SteeringV2
{
	public Transform centerOfWheels;

	public Transform turnLeft;

	public Transform turnRight;

	public float topSpeed = 160;

	/// <summary>
	/// maximumTurn and minimumTurn are ints, 15 and 10 by default, so only whole values can be
	/// stored.
	/// </summary>
	public int maximumTurn = 15;

	public int minimumTurn = 10;

	public bool isTurning;
}
[Serializable]
public class BouncingV2
{
	public bool apply = true;

	/// <summary>
	/// minSpeed at 0.25 and maxSpeed at 5 give the default speed band for this group.
	/// </summary>
	public float minSpeed = 0.25f;

	public float maxSpeed = 5;

	public float force = 350;

	public float throttlePercentageReduction = 25;

	public string _;

	public float currentPercentage;

	public float currentThrottleReduction;

	public float currentForce;
	
	public AudioSource audio;
	
	public AudioClip[] clips;
}
[Serializable]
public class AngleRaiseV2
{
	public bool apply;
	public Transform trans;
	public float speedToRaise = 58;
	public float raiseSpeedMultiplier = 0.25f;
	public float lowerSpeedMultiplier = 0.25f;
	
	/// <summary>
	/// The setup values are Vector3s while defaultAngle and raisedAngle are Quaternions, so the
	/// setup and stored angles use different representations.
	/// </summary>
	public Vector3 raisedAngleSetup = new Vector3(0, 0, -10);
	public Vector3 raisedPositionSetup = new Vector3(0, 2, 0);
	public string _;
	public Quaternion defaultAngle;
	public Quaternion raisedAngle;     
	public Vector3 defaultLocalPosition;
	public Vector3 raisedLocalPosition; 
}
[Serializable]
public class WaterV2
{
	public bool onWater;

	public Transform bobTransform;

	public float originalHeight;

	public float addSpeedHeight = 0.1f;

	/// <summary>
	/// addSpeedHeight and currentSpeedHeight share the default 0.1, and originalHeight starts at
	/// zero until assigned.
	/// </summary>
	public float currentSpeedHeight = 0.1f;

	public float bobMultiplier = 0.75f;

	public float bobSpeed = 0.05f;

	public bool reverseBob;
}
