/*
 * Flies a tilt-controlled aircraft in two modes, Flying and Landed, using the device accelerometer
 * and an on-screen throttle slider whose value runs from 500 to 1500. Update turns the slider into
 * speed.current and speed.uiCurrent (scaled by speed.multiplyer), then into speed.mph. Stall,
 * takeoff and landing checks all compare against that mph value. Update also runs proximity
 * raycasts that crash, land or notify other objects, and it handles the gear and flap touch
 * buttons. FixedUpdate turns the calibrated pitch and roll into forces at named child points on
 * the Rigidbody. State is shared through the serialized helper objects, and OnGUI draws
 * calibration, throttle, buttons and status.
 */
using UnityEngine;

public class FlightController : MonoBehaviour {
	
	/// <summary>
	/// Holds the throttle-derived values. current drives ground and takeoff thrust, uiCurrent
	/// drives flying thrust and the display, and mph is uiCurrent times uiMultiplyer, rounded.
	/// </summary>
	public theSpeedClass speed;
	private Vector3 thisGravity;
	/// <summary>
	/// Set the first time Update runs after 1.5 seconds, so setCalibration is repeated once with an
	/// accelerometer reading taken after startup.
	/// </summary>
	private bool ideCalibration;
	public GameMode gameMode = GameMode.Landed; //start in landed mode by default!
	public GameGUI ui;
	public GearsAndFlaps gearsAndFlaps;
	public StallDetectionV2 stallDetection;
	public LandedV2 landed;
	public LandingV2 landing;
	public EngineAudio engine;
	public Renderer[] deleteObjects;
	public GravityEngine gravity;
	public thePrefabsV2 prefabs;
	/// <summary>
	/// When true, Start disables this object's AudioSource while running in the editor.
	/// </summary>
	public bool turnOffEngineAudioInEditor = true;
	
	/// <summary>
	/// Shared by every proximity and ground raycast in Update and by handleRaycasts' callers; each
	/// Raycast call overwrites it.
	/// </summary>
	private RaycastHit hit;
	/// <summary>
	/// Value 4 is the bit for layer 2. Start inverts it, so the proximity raycasts test every layer
	/// except layer 2.
	/// </summary>
	private int layerMask = 4;
	
	private float newUiCurrent;
	
	/// <summary>
	/// Child points where FixedUpdate applies forces, looked up by name in Start. The tail pair
	/// carries the pitch control, the wing pair the roll control, and the drop points the stall and
	/// low-speed forces.
	/// </summary>
	private Transform forceWingLeft;
	private Transform forceWingRight;
	private Transform forceTailLeft;
	private Transform forceTailRight;
	private Transform forceNoseLeft;
	private Transform forceNoseRight;
	private Transform forceStraight;
	private Transform forceNoseDown;
	private Transform forceNoseUp;
	private Transform forceDrop;
	private Transform forceDrop2;
	private Transform forceDrop3;
	private Transform forceDrop4;
	private Transform forceThrust;
	private Transform thisTransform;
	private Transform forwardAngleHelper;
	private Rigidbody thisRigidbody;
	/// <summary>
	/// wingFriction is 0.1 plus the absolute sine of the angle between the nose and the velocity.
	/// For a 30 degree slip that gives 0.6, and it scales every control force.
	/// </summary>
	private float angleOfIncidence;
	private float wingFriction;
	/// <summary>
	/// Pitch (from calPitch) and roll (from accelerometer y) control inputs. A value of exactly
	/// zero is replaced with 0.0001.
	/// </summary>
	private float accelX;
	private float accelY;
	/// <summary>
	/// myPitch is the current device tilt in degrees and offsetPitch the tilt captured at
	/// calibration. calPitch is their difference divided by 360, and the sign of calibrationZ picks
	/// which atan2 form is used.
	/// </summary>
	private float myPitch;
	private float calPitch;
	private float offsetPitch;
	private float offsetYaw;
	private float calibrationZ;
	
	/// <summary>
	/// Dive speed factors derived from speed.current in Update; they set how far speed.uiCurrent is
	/// pushed toward the vertical drop speed.
	/// </summary>
	private float relationalPitch;
	private float relationalPitch2;
	
	private float targetSpeed;
	private float clampSpeed;
	
	/// <summary>
	/// Vector from each wing force point to the aircraft centre. Its y component adds a
	/// speed-scaled backward push on whichever wing sits lower.
	/// </summary>
	private Vector3 relativeLeftWingPosition;
	private Vector3 relativeRightWingPosition;
	
	/// <summary>
	/// Makes Resources.UnloadUnusedAssets run only on the first Update.
	/// </summary>
	private bool unloadUnusedMemory;

	/// <summary>
	/// Percent cuts applied to the speed multiplier while flaps (5%) or gear (10%) are deployed;
	/// Update recomputes them every frame.
	/// </summary>
	private float flapOffset;
	private float gearOffset;

	/// <summary>
	/// Runs before Start and any FixedUpdate, so HandleCockpit already sees ui.cockpit on the first
	/// physics step. The 550 mph panel flag is copied over from the GUI settings.
	/// </summary>
	public virtual void Awake ()  {
		
		if(GameObject.Find("CockPit") != null) {
			ui.cockpit = GameObject.Find("CockPit").GetComponent(typeof(Cockpit)) as Cockpit;
			ui.cockpit.panel.use550mph = ui.use550mphCockpit;
		} //find cockpit if there is one. Use it as our UI so that we can have both the regular UI AND the cockpit UI.
	}
	
	public virtual void Start ()  {
	
		// Done once, turning the layer-2 bit into an all-but-layer-2 mask for Physics.Raycast.
		layerMask = ~layerMask;
	
		Application.targetFrameRate = 60;
		Time.timeScale = 1;
		// 0.02 s gives 50 physics steps per second. Several forces in FixedUpdate are multiplied
		// by Time.fixedDeltaTime, so their strength depends on this value.
		Time.fixedDeltaTime = 0.02f;

		// The Rigidbody mass is taken from the gravity settings, so force magnitudes elsewhere are
		// tuned against gravity.mass.
		rigidbody.mass = gravity.mass;

		if(ui.deactivateRenderersAtStart.Length > 0) {
			foreach(Renderer x in ui.deactivateRenderersAtStart) { if(x != null) { x.enabled = false; } }
		}

		//find transforms
		forceWingLeft = transform.Find("forceWingLeft");
		forceWingRight = transform.Find("forceWingRight");
        	forceTailLeft = transform.Find("forceTailLeft");
        	forceTailRight = transform.Find("forceTailRight");
        	forceNoseLeft = transform.Find("forceNoseLeft");
        	forceNoseRight = transform.Find("forceNoseRight");
		forceNoseDown = transform.Find("forceNoseDown");
		forceNoseUp = transform.Find("forceNoseUp");
		forceStraight = transform.Find("forceStraight");
		forceDrop = transform.Find("forceDrop");
		forceDrop2 = transform.Find("forceDrop2");
		forceDrop3 = transform.Find("forceDrop3");
		forceDrop4 = transform.Find("forceDrop4");
		// Found by global name. If no such object exists, reading .transform throws here.
		forwardAngleHelper = GameObject.Find("ForwardAngleHelper").transform;
		forceThrust = transform.Find("forceThrust");
		thisTransform = transform;
		thisRigidbody = rigidbody;
		// Fixed gravity vector, added at each of the six nose, tail and wing points every flying
		// step, independent of Rigidbody gravity.
		thisGravity = new Vector3(0, -9.8f, 0);

		// This object later receives the "crash" message from both explode overloads.
		ui.gameObjectGUI = GameObject.Find("GUI").GetComponent(typeof(Transform)) as Transform;

		if(ui.cam == null) { ui.cam = GameObject.Find("Main Camera").GetComponent(typeof(CameraController)) as CameraController; }

		// First calibration. Update repeats it once after 1.5 seconds, and the OnGUI dialog can
		// repeat it again.
		setCalibration();

		prefabs.loaded = null;

		// stallPressure is kept at 1 or more. steepThreshhold is kept in [0.1, 0.9], so 0.95
		// becomes 0.9 and 0.05 becomes 0.1. DetectStalling uses it as the half-width of the
		// steep-attitude band.
		if(stallDetection.stallPressure < 1) { stallDetection.stallPressure = 1; }

		if(stallDetection.steepThreshhold > 0.9f) { stallDetection.steepThreshhold = 0.9f; }
		else if(stallDetection.steepThreshhold < 0.1f) { stallDetection.steepThreshhold = 0.1f; }

		// Baselines taken before any gear, flap, climb or dive adjustment. Update and
		// ApplyGravityConditions derive the live multiplier from these.
		gravity.originalMultiplyer = speed.multiplyer;
		gravity.originalAcceleration = speed.acceleration;
		
		gearsAndFlaps.originalMultiplyer = speed.multiplyer;

		// Gear and flap button setup runs only if a GUI/Gears object exists. SetGearFlapImage,
		// OnGUI and the touch code all use ui.gearsUI and the rects built here.
		if(GameObject.Find("GUI/Gears") != null) {
			ui.gearsUI = GameObject.Find("GUI/Gears").GetComponent(typeof(GUITexture)) as GUITexture;
			Color gearsColor = ui.gearsUI.color;
			gearsColor.a = 0;
			ui.gearsUI.color = gearsColor;
			ui.gearsUI.enabled = false;

			// When the gear or flap setups are active, both start deployed, which matches starting
			// in Landed mode.
			if(gearsAndFlaps.gearSetup.active) { gearsAndFlaps.gear = true; }
			if(gearsAndFlaps.flapSetup.active) { gearsAndFlaps.flaps = true; }
			SetGearFlapImage();
			// The button area is split in half. For example, a mainRect at x 824 and width 200
			// gives flaps x 824 width 100, and gear x 924 width 100. Update tests touch positions
			// against these two halves.
			gearsAndFlaps.mainRect = ui.gearsUI.pixelInset;

			if(ui.fixGearUIOffset == true) {
				gearsAndFlaps.mainRect.x = Screen.width - gearsAndFlaps.mainRect.width;
			}

			gearsAndFlaps.flapsRect = gearsAndFlaps.mainRect;
			gearsAndFlaps.flapsRect.width = gearsAndFlaps.flapsRect.width / 2;

			gearsAndFlaps.gearRect = gearsAndFlaps.flapsRect;
			gearsAndFlaps.gearRect.x += gearsAndFlaps.flapsRect.width;

			// The gears object must carry a desktopGuiPositioning component, or this assignment
			// throws.
			desktopGuiPositioning setup = ui.gearsUI.gameObject.GetComponent(typeof(desktopGuiPositioning)) as desktopGuiPositioning;
			setup.spaceX = ui.gearsUIOffset;
		}

		if(Application.isEditor && turnOffEngineAudioInEditor == true) { audio.enabled = false; }

		// Cleared so that explode(string, bool) can fire once in this run.
		prefabs.exploded = false;

	}
	
	public virtual void Update ()  {
		
		// Runs once. The 1.5 second delay gives the accelerometer time to report a real reading
		// before calibrating again.
		if(Time.time > 1.5f && ideCalibration == false) {
			ideCalibration = true;
			setCalibration();
		}
		
		if(unloadUnusedMemory == false) {
			unloadUnusedMemory = true;
			Resources.UnloadUnusedAssets();
		}
		
		// Landing is allowed when the heading is within 45 degrees of landingHelper, the roll is
		// within 15 degrees either way (z in 0..15 or 345..360, so z 350 is a 10 degree roll and
		// counts as safe), and current speed is below safeSpeed times the multiplier.
		if(gameMode == GameMode.Flying) {
			if(Vector3.Angle(transform.forward,  landing.landingHelper.forward) < 45) { landing.safeAngle = true; } else { landing.safeAngle = false; }
			if(transform.localEulerAngles.z >= 0 && transform.localEulerAngles.z <= 15 || transform.localEulerAngles.z >= 345 && transform.localEulerAngles.z <= 360) { landing.safeSideAngle = true; } else { landing.safeSideAngle = false; }
			if(landing.safeAngle == true && landing.safeSideAngle == true && speed.current < landing.safeSpeed *speed.multiplyer) { landing.okToLand = true; } else { landing.okToLand = false; }
			
			// Recomputed with a 40 degree limit after okToLand has already been set. The value
			// stored for later frames therefore reflects 40 degrees, while this frame's okToLand
			// used 45.
			if(Vector3.Angle(transform.forward,  landing.landingHelper.forward) < 40) { landing.safeAngle = true; } else { landing.safeAngle = false; }
			
			// Six short probes: 2 units ahead, up and to the sides, and 0.5 units behind. Only the
			// downward probe passes fromBottom = true, which is what lets a ground hit become a
			// landing instead of a crash.
			if(Physics.Raycast(thisTransform.position, thisTransform.forward, out hit, 2, layerMask)) { handleRaycasts(hit, false, "front"); }
			if(Physics.Raycast(thisTransform.position, -thisTransform.forward, out hit, 0.5f, layerMask)) { handleRaycasts(hit, false, "back"); }
			if(Physics.Raycast(thisTransform.position, thisTransform.up, out hit, 2, layerMask)) { handleRaycasts(hit, false, "top"); }
			if(Physics.Raycast(thisTransform.position, -thisTransform.up, out hit, 2, layerMask)) { handleRaycasts(hit, true, "bottom"); }
			if(Physics.Raycast(thisTransform.position, thisTransform.right, out hit, 2, layerMask)) { handleRaycasts(hit, false, "right"); }
			if(Physics.Raycast(thisTransform.position, -thisTransform.right, out hit, 2, layerMask)) { handleRaycasts(hit, false, "left"); }
		}
		else if(gameMode == GameMode.Landed) {
			
			// Stall state is cleared every landed frame, so a stall can never carry over onto the
			// ground.
			stallDetection.stalled = false;
			stallDetection.stallValue = 0;
			gravity.stall = false;
			
			// Longer 5-unit probes with no downward ray, since ground contact is expected in this
			// mode. Any untagged hit on these sides is a crash.
			if(Physics.Raycast(thisTransform.position, thisTransform.forward, out hit, 5, layerMask)) { handleRaycasts(hit, false, "front"); }
			if(Physics.Raycast(thisTransform.position, -thisTransform.forward, out hit, 5, layerMask)) { handleRaycasts(hit, false, "back"); }
			if(Physics.Raycast(thisTransform.position, thisTransform.up, out hit, 5, layerMask)) { handleRaycasts(hit, false, "top"); }
			if(Physics.Raycast(thisTransform.position, thisTransform.right, out hit, 5, layerMask)) { handleRaycasts(hit, false, "right"); }
			if(Physics.Raycast(thisTransform.position, -thisTransform.right, out hit, 5, layerMask)) { handleRaycasts(hit, false, "left"); }

			if(Vector3.Angle(transform.forward, landing.landingHelper.forward) < 40) { landing.safeAngle = true; } else { landing.safeAngle = false; }

			if(transform.localEulerAngles.z >= 0 && transform.localEulerAngles.z <= 15 || transform.localEulerAngles.z >= 345 && transform.localEulerAngles.z <= 360) { landing.safeSideAngle = true; } else { landing.safeSideAngle = false; }

			if(landing.safeAngle == true && landing.safeSideAngle == true && speed.current < landing.safeSpeed * speed.multiplyer) { landing.okToLand = true; } else { landing.okToLand = false; }
			
			// The ground probe starts 5 units above the plane and reaches 15 units down. If it
			// finds nothing, the plane has left the ground and the mode switches to Flying.
			if(Physics.Raycast(this.transform.position + new Vector3(0, 5, 0), -Vector3.up, out landed.goundHit, 15)) {
				landed.groundDistance = landed.goundHit.distance;
				if(Application.isEditor) { Debug.DrawLine(transform.position, landed.goundHit.point); }
			}
			else {
				gameMode = GameMode.Flying;
				ResetLandedMode();
			}
			
			// groundDistance is measured from the raised start point, not from the plane. With
			// planeHeight 6 and groundDistance 5.5, the target is 0.5 higher, and the lerp factor
			// of deltaTime×30 (about 0.5 at 60 fps) lifts it about 0.25 this frame.
			if(landed.groundDistance < landed.planeHeight) {
				Vector3 newPosition = transform.position;
				newPosition.y = Mathf.Lerp(transform.position.y, transform.position.y + (landed.planeHeight - landed.groundDistance), Time.deltaTime * landed.planeHeight * 5);
				transform.position = newPosition;
			}
		}
		
		// Countdown floored at 0. While it is above 0, OnGUI ignores touches for the UI timer.
		if(ui.changingCamera > 0) { ui.changingCamera = ui.changingCamera - Time.deltaTime; } else { ui.changingCamera = 0; }
		
		float currentAcceleration = 0;
		if(gameMode == GameMode.Flying) { currentAcceleration = speed.acceleration; }
		else { currentAcceleration = speed.groundAcceleration; }

		// Linear approach to the throttle target. With slider 1000, multiplier 1, current 500 and
		// acceleration 100, current reaches 600 after one second.
		speed.current = Mathf.MoveTowards(speed.current, ui.vSliderValue * speed.multiplyer, Time.deltaTime * currentAcceleration * speed.multiplyer);
		
		if(!speed.idle) {
			newUiCurrent = Mathf.MoveTowards(speed.uiCurrent, ui.vSliderValue * speed.multiplyer, (Time.deltaTime * currentAcceleration * speed.multiplyer));
			// A steep climb (dot below -0.8) leaves uiCurrent unchanged here. A shallower climb
			// pulls it toward verticalClimbSpeed at 125 units per second.
			if(gravity.isClimbing && Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) < -0.8f)  {
			}
			else if(gravity.isClimbing) { speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent, gravity.verticalClimbSpeed * speed.multiplyer, 125 * Time.deltaTime); }
			
			if(gravity.isDiving)  {
				// Shallow dives (dot below 0.8) get a partial drop speed, and steep dives (0.8 and
				// above) get the full verticalDropSpeed.
				if(Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) < 0.8f) {
					if(gravity.useAltDiveAlgorithm == false) {
						// Scales the dive target by throttle. current 600 gives 0.4, and anything
						// below 375 is held at the 0.25 floor.
						relationalPitch = speed.current * (1f/ 1500f) ;
						if(relationalPitch < 0.25f) { relationalPitch = 0.25f; }
						speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent, gravity.verticalDropSpeed * relationalPitch * speed.multiplyer, 125 * Time.deltaTime);
					}
					else  {
						//Alternate
						relationalPitch2 = speed.current * (1f / (1500f * gravity.originalMultiplyer));
						if(relationalPitch2 < 0.3f) { relationalPitch2 = 0.3f; }
						
						targetSpeed = (gravity.verticalDropSpeed * relationalPitch2 * speed.multiplyer);
						clampSpeed = (ui.vSliderValue * gravity.originalMultiplyer + (ui.vSliderValue / 1500 * gravity.originalMultiplyer * gravity.divePercentage)) * relationalPitch2;
						speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent, targetSpeed, (125 * Time.deltaTime * gravity.originalMultiplyer * gravity.altDiveValue * (1f/1500) * ui.vSliderValue));
					}
				}
				if(Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) >= 0.8f) {
					speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent, gravity.verticalDropSpeed * speed.multiplyer, 125 * Time.deltaTime);
				}
			}
			else if(gameMode == GameMode.Flying) {
				// Lerp clamps its factor to 1, so a large pitchAcceleration snaps uiCurrent
				// straight to the throttle target.
				speed.uiCurrent = Mathf.Lerp(speed.uiCurrent, ui.vSliderValue * speed.multiplyer, gravity.pitchAcceleration * currentAcceleration * Time.deltaTime); // for flying! on the ground this doesnt work
			}
			else {
				speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent, ui.vSliderValue * speed.multiplyer, Time.deltaTime * currentAcceleration * speed.multiplyer);
			}	
		}
		else {
			// In idle (set by FixedUpdate at minimum ground throttle), displayed speed winds down
			// to 0.
			speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent, 0, (Time.deltaTime * currentAcceleration * speed.multiplyer) );
		}
		
		// With uiCurrent 800 and uiMultiplyer 0.25, mph is 200. Stall, takeoff and landing speeds
		// are all compared against this value.
		speed.mph = Mathf.Round(speed.uiCurrent * speed.uiMultiplyer);
		
		// Uses the baseline multiplier, so flaps, gear, climbing and diving do not change the
		// audio speed value.
		speed.audioCurrent = Mathf.MoveTowards(speed.audioCurrent, ui.vSliderValue * gearsAndFlaps.originalMultiplyer, Time.deltaTime * speed.audioSpeed * gearsAndFlaps.originalMultiplyer);
		
		// The slider maps to slider/750 − 1, which runs from −0.333 at 500 to 1 at 1500. With idle
		// 1 and smoother 2, the pitch spans about 0.83 to 1.5.
		audio.pitch = engine.idle + Mathf.Clamp(ui.vSliderValue / 750 - 1, -1, 1) / engine.smoother;
		
		if(gravity.applyGravityTweaks) { GravityUpdateLoop(); }
		
		if(gravity.stallUI > 0) { gravity.stallUI = gravity.stallUI - Time.deltaTime; } else { gravity.stallUI = 0; }
		
		// The warning starts within 5% above stall speed: with stallSpeed 100, any mph of 105 or
		// less sets stallUI to 1. The countdown above keeps it shown for up to a second after.
		if(speed.mph <= speed.stallSpeed + (speed.stallSpeed / 100 * 5) && gameMode == GameMode.Flying) { gravity.stallUI = 1; }
		
		// Cooldowns stop a single tap from toggling twice. They are set to 2 seconds on each
		// toggle and counted down here.
		if(gearsAndFlaps.flapsButtonBlock > 0) { gearsAndFlaps.flapsButtonBlock = gearsAndFlaps.flapsButtonBlock - Time.deltaTime; }
		else { gearsAndFlaps.flapsButtonBlock = 0; }
		
		if(gearsAndFlaps.gearButtonBlock > 0) { gearsAndFlaps.gearButtonBlock = gearsAndFlaps.gearButtonBlock - Time.deltaTime; }
		else { gearsAndFlaps.gearButtonBlock = 0; }
		
		// Only a touch that has just begun counts, and only while the UI is more than half faded
		// in. The sound is stopped before it plays so that it restarts.
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) { if(gearsAndFlaps.flapsRect.Contains(Input.GetTouch(0).position)) {
			if(ui.alpha > 0.5f && gearsAndFlaps.flapsButtonBlock == 0) {
				gearsAndFlaps.flapsButtonBlock = 2;
				if(gearsAndFlaps.flaps == true) {
					gearsAndFlaps.flaps = false;
					if(gearsAndFlaps.flapSetup.audio != null) {
						gearsAndFlaps.flapSetup.audio.Stop();
						gearsAndFlaps.flapSetup.audio.Play();
					}
				}
				else {
					gearsAndFlaps.flaps = true;
					if(gearsAndFlaps.flapSetup.audio != null) {
						gearsAndFlaps.flapSetup.audio.Stop();
						gearsAndFlaps.flapSetup.audio.Play();
					}
				}
				SetGearFlapImage();
			}
		} }
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) { if(gearsAndFlaps.gearRect.Contains(Input.GetTouch(0).position)) {
			if(ui.alpha > 0.5f && gearsAndFlaps.gearButtonBlock == 0) {
				gearsAndFlaps.gearButtonBlock = 2;
				// Gear can be retracted only while Flying. In Landed mode, a tap always leaves the
				// gear down.
				if(gearsAndFlaps.gear == true && gameMode == GameMode.Flying) {
					gearsAndFlaps.gear = false;
					if(gearsAndFlaps.gearSetup.audio != null) {
						gearsAndFlaps.gearSetup.audio.Stop();
						gearsAndFlaps.gearSetup.audio.Play();
					}
				}
				else {
					gearsAndFlaps.gear = true;
					if(gearsAndFlaps.gearSetup.audio != null) {
						gearsAndFlaps.gearSetup.audio.Stop();
						gearsAndFlaps.gearSetup.audio.Play();
					}
				}
				SetGearFlapImage();
			}
		} }
		
		// Flaps swing toward their on or off pose at a lerp factor of 0.75×deltaTime each frame,
		// an easing motion that slows as it nears the target.
		if(gearsAndFlaps.flaps == true && gearsAndFlaps.flapSetup.active) {
			gearsAndFlaps.flapSetup.pivotL.localRotation = Quaternion.Lerp(gearsAndFlaps.flapSetup.pivotL.localRotation, gearsAndFlaps.flapSetup.onRotationL, Time.deltaTime * 0.75f);
			gearsAndFlaps.flapSetup.pivotR.localRotation = Quaternion.Lerp(gearsAndFlaps.flapSetup.pivotR.localRotation, gearsAndFlaps.flapSetup.onRotationR, Time.deltaTime * 0.75f);
		}
		else if(gearsAndFlaps.flaps == false && gearsAndFlaps.flapSetup.active) {
			gearsAndFlaps.flapSetup.pivotL.localRotation = Quaternion.Lerp(gearsAndFlaps.flapSetup.pivotL.localRotation, gearsAndFlaps.flapSetup.offRotationL, Time.deltaTime * 0.75f);
			gearsAndFlaps.flapSetup.pivotR.localRotation = Quaternion.Lerp(gearsAndFlaps.flapSetup.pivotR.localRotation, gearsAndFlaps.flapSetup.offRotationR, Time.deltaTime * 0.75f);
		}
		
		// The matching gear clip is replayed every frame at 0.35 speed whenever the gear setup is
		// active and an Animation is assigned.
		if(gearsAndFlaps.gearSetup.active) { if(gearsAndFlaps.gearSetup.animation != null && gearsAndFlaps.gear == true) {
			gearsAndFlaps.gearSetup.animation[gearsAndFlaps.gearSetup.wheelsOut].speed = 0.35f;
			gearsAndFlaps.gearSetup.animation.Play(gearsAndFlaps.gearSetup.wheelsOut);
		} else if (gearsAndFlaps.gearSetup.animation != null && gearsAndFlaps.gear == false){
			gearsAndFlaps.gearSetup.animation[gearsAndFlaps.gearSetup.wheelsIn].speed = 0.35f;
			gearsAndFlaps.gearSetup.animation.Play(gearsAndFlaps.gearSetup.wheelsIn);
		} }
		
		// With originalMultiplyer 2, flaps subtract 0.1 and gear subtracts 0.2, leaving 1.7. Flaps
		// also lower the stall threshold by 4 mph. The result becomes the base for
		// ApplyGravityConditions on the next physics step.
		flapOffset = 0;
		gearOffset = 0;
		
		if(gearsAndFlaps.flaps == true) { flapOffset = gearsAndFlaps.originalMultiplyer / 100 * 5; speed.stallOffset = -4; } else { speed.stallOffset = 0; }
		if(gearsAndFlaps.gear == true) { gearOffset = gearsAndFlaps.originalMultiplyer / 100 * 10; }
		
		gearsAndFlaps.calculatedMultiplyer = gearsAndFlaps.originalMultiplyer - flapOffset - gearOffset;
		gravity.originalMultiplyer = gearsAndFlaps.calculatedMultiplyer;
		
	}
	
	/// <summary>
	/// Chooses one of four textures by flap and gear state. It needs ui.gearsUI, which Start sets
	/// only when GUI/Gears exists.
	/// </summary>
	public virtual void SetGearFlapImage ()  {
		
		if(!gearsAndFlaps.flaps && !gearsAndFlaps.gear) { ui.gearsUI.texture = Resources.Load(gearsAndFlaps.paths.flapsOffGearOff) as Texture; }
		else if(!gearsAndFlaps.flaps && gearsAndFlaps.gear == true) { ui.gearsUI.texture = Resources.Load(gearsAndFlaps.paths.flapsOffGearOn) as Texture; }
		else if(gearsAndFlaps.flaps == true && gearsAndFlaps.gear == true) { ui.gearsUI.texture = Resources.Load(gearsAndFlaps.paths.flapsOnGearOn) as Texture; }
		else if(gearsAndFlaps.flaps == true && gearsAndFlaps.gear == false) { ui.gearsUI.texture = Resources.Load(gearsAndFlaps.paths.flapsOnGearOff) as Texture; }
		
	}
	public virtual void FixedUpdate ()  {
		
		HandleCockpit();
		
		// Touching down with retractable gear up crashes the plane. The 3-second wait skips the
		// first moments after the start.
		if(gameMode == GameMode.Landed && Time.time > 3 && gearsAndFlaps.gearSetup.active == true && gearsAndFlaps.gear == false) { explode("landed with no wheels!", false); }
		
		Vector3 accel = Input.acceleration;

		if(gameMode == GameMode.Flying) {
			
			// wrapAngle cancels out in the difference, so calPitch is (myPitch − offsetPitch) /
			// 360. For example, calibrated 30 and current 48 give 0.05. The calibrationZ sign
			// keeps the same atan2 form that setCalibration used.
			if(calibrationZ > 0) { myPitch = Mathf.Atan2(accel.x, accel.z) * -Mathf.Rad2Deg; }
			else { myPitch = Mathf.Atan2(accel.x, -accel.z) * Mathf.Rad2Deg; }
			
			calPitch = ((wrapAngle(offsetPitch) - wrapAngle(myPitch)) / 360.0f);

				// Above stall speed and not stalled, thrust equals uiCurrent along the nose. Flaps
				// add a small nose-up acceleration: with originalMultiplyer 1 this is
				// 0.05×(0.02×5) = 0.005 per step.
				if(speed.mph > speed.stallSpeed + speed.stallOffset && !gravity.stall) { 
					thisRigidbody.AddForceAtPosition(transform.forward * speed.uiCurrent, forceThrust.position);
					if(gearsAndFlaps.flaps == true) { thisRigidbody.AddForceAtPosition(forceNoseUp.up * (gearsAndFlaps.originalMultiplyer / 1000 * 50) * (Time.fixedDeltaTime * 5), forceNoseUp.position, ForceMode.Acceleration); }
				}
				else {
					// && binds tighter than ||, so this reads as (slow and planeAngle ≤ −1) or
					// planeAngle ≥ −0.2. Below a slider value of 800, an extra downward
					// acceleration is added at forceDrop.
					if(speed.mph <= speed.stallSpeed + speed.stallOffset && gravity.planeAngle <= -1 || gravity.planeAngle >= -0.2f) { 
						gravity.stall = true;
						if(ui.vSliderValue < 800) {
						thisRigidbody.AddForceAtPosition(-forceDrop.up * (gravity.constantForce * gravity.dropIntensity) * (Time.fixedDeltaTime * 5), forceDrop.position, ForceMode.Acceleration);
						}
					}
					else { gravity.stall = false; }
					// In the slow or stalled branch, thrust continues, and four equal forces along
					// forwardAngleHelper act at the drop points.
					thisRigidbody.AddForceAtPosition(transform.forward * (speed.uiCurrent * 1f), forceThrust.position, ForceMode.Force);
					thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity) * (Time.fixedDeltaTime * 1f), forceDrop.position, ForceMode.Force);

					thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity) * (Time.fixedDeltaTime * 1f), forceDrop2.position, ForceMode.Force);
					thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity) * (Time.fixedDeltaTime * 1f), forceDrop3.position, ForceMode.Force);
					thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity) * (Time.fixedDeltaTime * 1f), forceDrop4.position, ForceMode.Force);
				}
			
			angleOfIncidence = Vector3.Angle(thisTransform.forward, thisRigidbody.velocity);
			wingFriction = 0.1f + Mathf.Abs(Mathf.Sin(angleOfIncidence * Mathf.Deg2Rad));
			
			// Zero inputs are replaced with a tiny nonzero value before they enter the force
			// terms.
			accelX = calPitch;
			if(Mathf.Abs(accelX) <= 0) { accelX = 0.0001f; } //precaution
			
			accelY = accel.y * 1;
			accelY *= speed.turnIntensity;
			if(Mathf.Abs(accelY) <= 0) { accelY = 0.0001f; } //precaution
			
			relativeLeftWingPosition = thisTransform.position - forceWingLeft.position;
			relativeRightWingPosition = thisTransform.position - forceWingRight.position;

			// Each point gets gravity, a damping force against its own velocity (0.1 at the nose
			// and tail, 0.25 at the wings), and a control force. The tails push along up by
			// 5×accelX to pitch. The wings get opposite 2×accelY terms to roll.
			thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceTailLeft.position) * 0.1f + -thisTransform.up * 5 * -accelX * wingFriction), forceTailLeft.position);
			thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceTailRight.position) * 0.1f + -thisTransform.up * 5 * -accelX * wingFriction), forceTailRight.position);
			thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceNoseLeft.position) * 0.1f), forceNoseLeft.position);
			thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceNoseRight.position) * 0.1f), forceNoseRight.position);
			thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceWingLeft.position) * 0.25f + thisTransform.up * 2 * -accelY * wingFriction - thisTransform.forward * relativeLeftWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingLeft.position);
			thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceWingRight.position) * 0.25f + thisTransform.up * 2 * accelY * wingFriction - thisTransform.forward * relativeRightWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingRight.position);

			// Flying passes true so that a stall also lowers the transform directly each step.
			if(stallDetection.activated) { DetectStalling(true); }
			
			// Runs after the forces so that planeAngle, the climb and dive flags and the
			// multiplier are ready for the next Update.
			ApplyGravityConditions();
			
			speed.idle = false;
		}
		else if(gameMode == GameMode.Landed) {
			
			// Dead zone on tilt steering. With multiplier 2 and threshold 0.2, a y of 0.3 gives
			// 0.6 − 0.2 = 0.4, and a y of 0.05 gives 0.
			landed.steering = Input.acceleration.y * landed.steeringMultiplier;
			if(landed.steering > landed.steerIgnoreThreshold) { landed.steering = landed.steering - landed.steerIgnoreThreshold; }
			else if(landed.steering < -landed.steerIgnoreThreshold) { landed.steering = landed.steering + landed.steerIgnoreThreshold; }
			else { landed.steering = 0; }

			if(calibrationZ > 0) { myPitch = Mathf.Atan2(accel.x, accel.z) * -Mathf.Rad2Deg; }
			else { myPitch = Mathf.Atan2(accel.x, -accel.z) * Mathf.Rad2Deg; }
			
			calPitch = ((wrapAngle(offsetPitch) - wrapAngle(myPitch)) / 360.0f);
			
			// At takeoff speed, the full flight force model runs on the ground, using
			// speed.current as thrust.
			if(speed.mph >= speed.takeOffSpeed) {
				thisRigidbody.AddForceAtPosition(transform.forward * speed.current, forceThrust.position);
				
				angleOfIncidence = Vector3.Angle(thisTransform.forward, thisRigidbody.velocity);
				wingFriction = 0.1f + Mathf.Abs(Mathf.Sin(angleOfIncidence * Mathf.Deg2Rad));
				accelX = calPitch;
				
				if(Mathf.Abs(accelX) <= 0) { accelX = 0.0001f; } //precaution
				
				accelY = accel.y * 1;
				accelY *= speed.turnIntensity;
				if(Mathf.Abs(accelY) <= 0) { accelY = 0.0001f; } //precaution
				
				relativeLeftWingPosition = thisTransform.position - forceWingLeft.position;
				relativeRightWingPosition = thisTransform.position - forceWingRight.position;

				thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceTailLeft.position) * 0.1f + -thisTransform.up * 5 * -accelX * wingFriction), forceTailLeft.position);
				thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceTailRight.position) * 0.1f + -thisTransform.up * 5 * -accelX * wingFriction), forceTailRight.position);
				thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceNoseLeft.position) * 0.1f), forceNoseLeft.position);
				thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceNoseRight.position) * 0.1f), forceNoseRight.position);
				thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceWingLeft.position) * 0.25f + thisTransform.up * 2 * -accelY * wingFriction - thisTransform.forward * relativeLeftWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingLeft.position);
				thisRigidbody.AddForceAtPosition((this.thisGravity + -thisRigidbody.GetPointVelocity(forceWingRight.position) * 0.25f + thisTransform.up * 2 * accelY * wingFriction - thisTransform.forward * relativeRightWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingRight.position);
				
				// Within 1.5 units of the ground, pitch is held between level and 4 degrees
				// nose-up (positive x tips the nose down in Unity). A nose-down angle resets to
				// level and also clears roll; more than 4 degrees nose-up is set to 356.
				if(Physics.Raycast(this.transform.position, -Vector3.up, out landed.goundHit, 1.5f)) {
					if(transform.localEulerAngles.x > 0) { if(transform.localEulerAngles.x < 340) { transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0); } else if(transform.localEulerAngles.x >= 340) { if(transform.localEulerAngles.x < 356) { transform.localEulerAngles = new Vector3(356, transform.localEulerAngles.y, transform.localEulerAngles.z); } } }
				}

				speed.idle = false;
				
				if(stallDetection.activated) { DetectStalling(false); }
			}
			else {
				// Any throttle above the 500 minimum taxis the plane. It yaws at 100 degrees per
				// second per unit of steering, and roll and pitch ease back to 0 at 45 degrees per
				// second.
				if(speed.current > 501 * speed.multiplyer) {
					if(speed.mph > 0 && landed.steering != 0) { transform.Rotate(Vector3.up * (Time.fixedDeltaTime * (landed.steering * -100) ) ); }
					if(transform.localEulerAngles.z < -0.1f || transform.localEulerAngles.z > 0.1f) { landed.zAngle = Mathf.MoveTowardsAngle(transform.localEulerAngles.z, 0, Time.deltaTime * 45); transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, landed.zAngle); }
					if(transform.localEulerAngles.x < -0.1f || transform.localEulerAngles.x > 0.1f) { landed.xAngle = Mathf.MoveTowardsAngle(transform.localEulerAngles.x, 0, Time.deltaTime * 45); transform.localEulerAngles = new Vector3(landed.xAngle, transform.localEulerAngles.y, transform.localEulerAngles.z); }
					thisRigidbody.AddForceAtPosition(transform.forward * speed.current, forceThrust.position);
					speed.idle = false;
				}
				else {landed.steering = 0;accelX = 0;accelY = 0; if(speed.mph > 0) {this.rigidbody.velocity = Vector3.MoveTowards(this.rigidbody.velocity, Vector3.zero, Time.fixedDeltaTime); }
					float cacheY = this.transform.localEulerAngles.y;
					if(transform.localEulerAngles.z < -0.1f || transform.localEulerAngles.z > 0.1f || transform.localEulerAngles.x < -0.1f || transform.localEulerAngles.x > 0.1f) { transform.localEulerAngles = new Vector3(0, Mathf.Round(cacheY), 0); }
				speed.idle = true;}
				if(stallDetection.activated) { DetectStalling(false); }
			}
		}
	}
	
	/// <summary>
	/// Sorts hits by tag: CarMesh triggers car destruction (not from below), Barrier is sent
	/// "Wrap", and Water splashes. Any other hit crashes, except a downward hit where landing is
	/// allowed and ground lies within 5 units.
	/// </summary>
	public virtual void handleRaycasts (RaycastHit theHit, bool  fromBottom, string place)  {
		
		if(theHit.transform.tag == "CarMesh") { if(!fromBottom) {
			print("Hit Car Mesh!");
			Destruction.Car(theHit.transform);
			CarPhysics.Setup(theHit, this.transform.forward);
		}  }
		else if(theHit.transform.tag == "Barrier") { 
			print("Wrap!");
			theHit.transform.SendMessage("Wrap");
		}
		else if(theHit.transform.tag == "Water") { 
			print("Hit Water!");
			explode(place, true);
		}
		else {
			if(!fromBottom) { 
				explode(place, false);
			} else {
				// On landing, speed is capped just under takeoff so the Landed branch does not
				// lift off again at once. With takeOffSpeed 120 and uiMultiplyer 0.25, both speeds
				// become 119/0.25 = 476.
				if(landing.okToLand && Physics.Raycast(this.transform.position, -Vector3.up, out landed.goundHit, 5)) { 
					if(gearsAndFlaps.gearSetup.active == true && gearsAndFlaps.gear == false) { explode("landed with no wheels!", false); }
					else {
						print("switch gameMode to landed!");
						gameMode = GameMode.Landed;
						if(speed.mph >= speed.takeOffSpeed) {
							speed.current = MphToCurrent(speed.takeOffSpeed - 1);
							speed.uiCurrent = MphToCurrent(speed.takeOffSpeed - 1);
						}
					}
				} else { explode(place, false); }
			}
		}
	}

	/// <summary>
	/// Spawns the generic explosion and hands it the plane's velocity. Unlike the overload below,
	/// it neither checks nor sets prefabs.exploded and does not notify the camera or shadow.
	/// </summary>
	public virtual void explode ()  {	
		
		prefabs.loaded = Instantiate(prefabs.explosion, thisTransform.position, thisTransform.rotation) as GameObject;
		if(prefabs.loaded != null && prefabs.loaded.GetComponent(typeof(PlanePhysicsExplode)) as PlanePhysicsExplode) {
			PlanePhysicsExplode physicsExplode = prefabs.loaded.GetComponent(typeof(PlanePhysicsExplode)) as PlanePhysicsExplode;
			physicsExplode.velocity = this.rigidbody.velocity;
		}
		if(prefabs.loaded != null && prefabs.invertForward == true) { prefabs.loaded.transform.forward = -prefabs.loaded.transform.forward; }
		DestroyThis();
		
		ui.gameObjectGUI.SendMessage("crash");
		
		Debug.Log("Remote - Crashed!");
	}
	
	public virtual void explode (string place, bool  hitWater)  {
		
		// Guarded so that only the first crash spawns an effect. Directional prefabs are used for
		// front, back, left and right when assigned. Any other place string, or a missing prefab,
		// falls back to the generic explosion.
		if(!prefabs.exploded) {
			if(!hitWater) {
				if(place == "front" && prefabs.explosianFront != null) { prefabs.loaded = Instantiate(prefabs.explosianFront, thisTransform.position, thisTransform.rotation)as GameObject; }
				else if(place == "back" && prefabs.explosianBack != null) { prefabs.loaded = Instantiate(prefabs.explosianBack, thisTransform.position, thisTransform.rotation)as GameObject; }
				else if(place == "left" && prefabs.explosianLeft != null) { prefabs.loaded = Instantiate(prefabs.explosianLeft, thisTransform.position, thisTransform.rotation)as GameObject; }
				else if(place == "right" && prefabs.explosianRight != null) { prefabs.loaded = Instantiate(prefabs.explosianRight, thisTransform.position, thisTransform.rotation)as GameObject; }
				else { prefabs.loaded = Instantiate(prefabs.explosion, thisTransform.position, thisTransform.rotation) as GameObject; }
			}
			else { prefabs.loaded = Instantiate(prefabs.splash, thisTransform.position, thisTransform.rotation) as GameObject; }
			
			// The spawned debris takes over the plane's Rigidbody velocity at the moment of
			// impact.
			if(prefabs.loaded != null && prefabs.loaded.GetComponent(typeof(PlanePhysicsExplode)) as PlanePhysicsExplode) {
				PlanePhysicsExplode physicsExplode = prefabs.loaded.GetComponent(typeof(PlanePhysicsExplode)) as PlanePhysicsExplode;
				physicsExplode.velocity = this.rigidbody.velocity;
			}
			
			// Set before the object is deactivated, so any later call to this overload in the same
			// run does nothing.
			prefabs.exploded = true;
			if(prefabs.loaded != null && prefabs.invertForward == true) { prefabs.loaded.transform.forward = -prefabs.loaded.transform.forward; }
			ui.gameObjectGUI.SendMessage("crash");
			CameraController.Crash();
			PlaneShadow.hide = true;
			
			Debug.Log("Crashed! - From the " + place + "  -  GameMode: " + gameMode.ToString());	
			
			DestroyThis();
		}
		
	}
	
	/// <summary>
	/// Deactivates the object and all its children rather than destroying it. Update, FixedUpdate
	/// and OnGUI stop running for it.
	/// </summary>
	public virtual void DestroyThis()  {		
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Captures the current device tilt as the neutral pitch. The sign of z picks between two atan2
	/// forms, and FixedUpdate must use the same choice, which it does by reading calibrationZ.
	/// </summary>
	public virtual void setCalibration ()  {
		
		Vector3 accel = Input.acceleration;
		calibrationZ = accel.z;
		
		if(calibrationZ > 0) {
			offsetPitch = Mathf.Atan2(accel.x, accel.z) * -Mathf.Rad2Deg;
			offsetYaw = Mathf.Atan2(accel.y, accel.z) * -Mathf.Rad2Deg;
		}
		else {
			offsetPitch = Mathf.Atan2(accel.x, -accel.z) * Mathf.Rad2Deg;
			offsetYaw = Mathf.Atan2(accel.y, -accel.z) * Mathf.Rad2Deg;
		}
		
	}

	/// <summary>
	/// Only ever used in a difference, where the 180 cancels, leaving the plain angle difference.
	/// </summary>
	public virtual float wrapAngle (float angleToWrap)  {
		return 180 - angleToWrap;
	}
	
	/// <summary>
	/// OnGUI can run several times per frame. Timers and fades are therefore advanced only on the
	/// Repaint event, while controls are handled on every event.
	/// </summary>
	public virtual void OnGUI ()  {
		if(ui.calibrationUI == true) {
		GUI.skin = ui.calibrationSkin;
			GUI.BeginGroup(new Rect((Screen.width / 2) - 200, (Screen.height / 2) - 150, 400, 300));
				GUI.Box(new Rect(0, 0, 800, 600), string.Empty);
				GUI.Label(new Rect(10, 0, 380, 200), "Please place the device in a comfortable playing position and tap continue to calibrate the aircraft elevators.");
				if(GUI.Button(new Rect(122, 220, 150, 50), "Continue")) {
					ui.calibrationUI = false;
					setCalibration();
					// Children that define UpdateCalibrations receive the new zero; children
					// without it are ignored.
					this.BroadcastMessage("UpdateCalibrations", SendMessageOptions.DontRequireReceiver);
					Debug.Log("Broadcasting Calibration update");
				}
			GUI.EndGroup();
		}
		else {
			
			// Any touch or click restarts the visible-UI timer, unless a camera change is in
			// progress.
			if(Input.touchCount == 1 || Input.GetMouseButtonDown(0)) { if(ui.changingCamera == 0) { ui.touchTimer = ui.showUIForXsecs; } }
			
			if(Event.current.type == EventType.Repaint) {
				// The UI fades in over one second, stays for touchTimer seconds, then fades out
				// over one second.
				if(ui.touchTimer > 0 && ui.alpha < 1) { ui.alpha = ui.alpha + Time.deltaTime / 1; }
				if(ui.touchTimer > 0 && ui.alpha >= 1) { ui.touchTimer = ui.touchTimer - Time.deltaTime; }
				if(ui.touchTimer <= 0 && ui.alpha > 0) { ui.alpha = ui.alpha - Time.deltaTime / 1; }
			
				if(ui.buttonBlock > 0) { ui.buttonBlock = ui.buttonBlock - Time.deltaTime;  }
				else { ui.buttonBlock = 0; }
			
				if(ui.camStatus > 0) { ui.camStatus = ui.camStatus - Time.deltaTime; }
				else { ui.camStatus = 0; }
			}
			
			if(ui.alpha >= 0.01f && ui.showMap == false) {
				
				// The gear and flap buttons show at half the UI alpha and are hidden while the map
				// is open.
				this.ui.gearsUI.color = new Color(this.ui.gearsUI.color.r, this.ui.gearsUI.color.g, this.ui.gearsUI.color.b, this.ui.alpha / 2);
				this.ui.gearsUI.enabled = true;
					
			}
			else {
				this.ui.gearsUI.color = new Color(this.ui.gearsUI.color.r, this.ui.gearsUI.color.g, this.ui.gearsUI.color.b, 0);
				this.ui.gearsUI.enabled = false;
			}
			
			if(ui.alpha >= 0.01f && ui.showMap == false) {
				
				GUI.skin = ui.customSkin;
				
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1 * ui.alpha); // vSlider stuff
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.7f * ui.alpha);
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), ui.uiBackground, ScaleMode.StretchToFill, true, 0);
				
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
				
				GUI.contentColor = new Color(GUI.contentColor.r, GUI.contentColor.g, GUI.contentColor.b, ui.alpha);
				
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.8f * ui.alpha);
				
				// topValue is 1500 and bottomValue 500, so dragging up raises throttle. Below half
				// alpha, the slider is drawn but its result is discarded, so the throttle cannot
				// change. The x position is tuned for 1024 and 960 pixel widths.
				if(ui.alpha >= 0.5f) { if(Screen.width == 1024) { ui.vSliderValue = GUI.VerticalSlider(new Rect(Screen.width * (1f/100) * 86.5f, Screen.height * (1f /100) * 7, Screen.width * (1f/100) * 10, Screen.height * (1f/100) * 65), ui.vSliderValue, 1500f, 500f); }
				else if(Screen.width == 960) { ui.vSliderValue = GUI.VerticalSlider(new Rect(Screen.width * (1f/100) * 86.1f, Screen.height * (1f /100) * 7, Screen.width * (1f/100) * 10, Screen.height * (1f/100) * 65), ui.vSliderValue, 1500f, 500f); }
				else { ui.vSliderValue = GUI.VerticalSlider(new Rect(Screen.width * (1f/100) * 86, Screen.height * (1f /100) * 7, Screen.width * (1f/100) * 10, Screen.height * (1f/100) * 65), ui.vSliderValue, 1500f, 500f); }}
				else { if(Screen.width == 1024) { GUI.VerticalSlider(new Rect(Screen.width * (1f/100) * 86.5f, Screen.height * (1f /100) * 7, Screen.width * (1f/100) * 10, Screen.height * (1f/100) * 65), ui.vSliderValue, 1500f, 500f); }
				else if(Screen.width == 960) { GUI.VerticalSlider(new Rect(Screen.width * (1f/100) * 86.1f, Screen.height * (1f /100) * 7, Screen.width * (1f/100) * 10, Screen.height * (1f/100) * 65), ui.vSliderValue, 1500f, 500f); }
				else { GUI.VerticalSlider(new Rect(Screen.width * (1f/100) * 86, Screen.height * (1f /100) * 7, Screen.width * (1f/100) * 10, Screen.height * (1f/100) * 65), ui.vSliderValue, 1500f, 500f); }}
				
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1 * ui.alpha);
				
				// Camera button in the bottom-left, 16% of the width and 18% of the height. The
				// 0.5 second buttonBlock prevents repeat presses, and camStatus shows the mode
				// name for 3 seconds.
				if(GUI.Button(new Rect(0, Screen.height - (Screen.height * (1f/100) * 18), Screen.width * (1f/100) * 16, Screen.height * (1f/100) * 18), string.Empty))
				{
					if(ui.alpha >= 0.5f && ui.buttonBlock == 0) {
						Time.timeScale = 1;
						ui.buttonBlock = 0.5f;
						CameraController.changeMode = 1;
						ui.camStatus = 3;
						print("Change Camera View!");
					}
					
				}
				
				// The map button sets alpha to 0, which hides the whole overlay and the gear
				// buttons until the map closes.
				if(GUI.Button(new Rect(Screen.width * (1f/100) * 16, Screen.height - (Screen.height * (1f/100) * 18), Screen.width * (1f/100) * 15, Screen.height * (1f/100) * 18), string.Empty))
				{
					if(ui.alpha >= 0.5f && ui.buttonBlock == 0) {
						print("Show Map!");
						ui.alpha = 0;
						ui.showMap = true;
					}
				}
				
			}
			
			if(Time.timeScale == 0 && ui.showMap == false) {
				GUI.skin = ui.speedSkin;
				GUI.contentColor = new Color(GUI.contentColor.r, GUI.contentColor.g, GUI.contentColor.b, 1);
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
				GUI.DrawTexture(new Rect(0, 0, 239, 62), ui.statusBox, ScaleMode.ScaleToFit, true, 0);
				GUI.color = Color.yellow;
				GUI.Label(new Rect(10, 8, 185, 52), "Game Paused! ");
				GUI.color = Color.white;
			} else {
				GUI.skin = ui.speedSkin;
				GUI.contentColor = new Color(GUI.contentColor.r, GUI.contentColor.g, GUI.contentColor.b, 1);
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
				GUI.DrawTexture(new Rect(0, 0, 239, 62), ui.statusBox, ScaleMode.ScaleToFit, false, 0);
				if(ui.camStatus > 0) { GUI.color = Color.yellow; GUI.Label(new Rect(10, 8, 185, 52), ui.cam.cameraMode.ToString() + " Camera"); GUI.color = Color.white; }
				else {
					// 3.281 converts metres to feet, so a height of 100 reads 328 plus
					// altitudeOffset. The speed shown uses the same formula as speed.mph.
					string uiString = "Altitude: " + (Mathf.Round(transform.position.y * 3.281f) + ui.altitudeOffset) + " | " + "Speed: " + Mathf.Round(speed.uiCurrent * speed.uiMultiplyer) + " mph";
				
					if(gravity.stallUI > 0) {
						GUI.Label(new Rect(8, 0, 200, 52), uiString);
						GUI.color = new Color(1.0f , 0.3f , 0.3f);
						GUI.Label(new Rect(8, 6, 200, 52), "\n S T A L L   W A R N I N G");
					} else {
						GUI.Label(new Rect(8, 8, 200, 52), uiString);
					}
				}
			}
			
		}
		
	}

	/// <summary>
	/// Builds up stallValue while the plane is slow and not nose-down, and marks a stall once it
	/// reaches stallPeak. While stalled, it sinks the plane until speed recovers.
	/// </summary>
	public virtual void DetectStalling(bool  ApplyDrop)  { // use to detect stalling with low forward velocity and more forward velocity
		
		if(stallDetection.stalled == false) {
			
			stallDetection.steepValue = Vector3.Dot(this.transform.forward, stallDetection.steepAngleHelper.forward);
			
			// steepValue inside ±steepThreshhold counts as a steep attitude, which raises the
			// speed limit for stall build-up from 600 to 1200.
			if((stallDetection.steepValue > -stallDetection.steepThreshhold && stallDetection.steepValue < stallDetection.steepThreshhold)) { stallDetection.isFacingSteepAngle = true; }
			else { stallDetection.isFacingSteepAngle = false; }
			
			if(Vector3.Dot(this.transform.forward, stallDetection.lowAngleHelper.forward) > 0) { stallDetection.diving = true; }
			else { stallDetection.diving = false; }
			
			// Build-up happens below 600×multiplier, or below 1200×multiplier when steep. A dot
			// above 0 with lowAngleHelper counts as diving and never builds up.
			if(speed.current <= 600 * speed.multiplyer && stallDetection.diving == false || speed.current <= 1200 * speed.multiplyer && stallDetection.isFacingSteepAngle == true && stallDetection.diving == false) {
			
				// The slower the plane, the faster the build-up. current 300 with multiplier 1
				// gives 1 − 0.2 = 0.8.
				stallDetection.speedOffset = 1f - ((speed.current / 1500) * speed.multiplyer);
				
				float newAngleOffset = 0;
				
				// A steepValue of −0.3 gives (0.5 − 0.3)×2 = 0.4, and any positive steepValue
				// gives 1.0. With speedOffset 0.8, stallValue then grows by (0.8 +
				// 0.4)×stallPressure per second.
				if(stallDetection.steepValue < 0) { newAngleOffset = stallDetection.steepValue * -1; }
				
				stallDetection.angleOffset = (0.5f - newAngleOffset) * 2; // strengthen the value
				
				stallDetection.stallValue = stallDetection.stallValue + (stallDetection.speedOffset + stallDetection.angleOffset) * Time.deltaTime * stallDetection.stallPressure;
				
			} else if(stallDetection.stallValue > 0) { stallDetection.stallValue = stallDetection.stallValue - Time.deltaTime; } else { stallDetection.stallValue = 0; }
			
			if(stallDetection.stallValue >= stallDetection.stallPeak) {
				stallDetection.stalled = true;
			}
			
		}

		if(stallDetection.stalled == true) {
			
			stallDetection.lerpDrop = Mathf.Lerp(stallDetection.lerpDrop, stallDetection.altitudeDrop, Time.fixedDeltaTime * stallDetection.lerpDropSpeed);
			
			if(ApplyDrop) {
				Vector3 newPosition = this.transform.position;
				// Applied only when ApplyDrop is true: the plane moves down by altitudeDrop units
				// per second directly, bypassing physics.
				newPosition.y = this.transform.position.y - stallDetection.altitudeDrop * Time.fixedDeltaTime;
				this.transform.position = newPosition;
			}
			
			// Recovery needs more than 600×multiplier. stallValue then drains at stallRecovery per
			// second, and the stall clears when it reaches 0.
			if(speed.current > 600 * speed.multiplyer) {
				if(stallDetection.stallValue > 0) { stallDetection.stallValue = stallDetection.stallValue - Time.deltaTime * stallDetection.stallRecovery; } 
				else { 
					stallDetection.stallValue = 0;
					stallDetection.stalled = false;
				}
			}
			
		} else {
			
			stallDetection.lerpDrop = Mathf.Lerp(stallDetection.lerpDrop, 0, Time.fixedDeltaTime * stallDetection.lerpDropSpeed);
			
		}
	}

	public virtual void ResetLandedMode ()  {
		
		landed.speed = 0;
		landed.builtUpSpeed = 0;
		
	}

	/// <summary>
	/// Derives the climb and dive state from the dot between the nose and lowAngleHelper, adjusts
	/// the speed multiplier, and applies the constant-force and stall nose-down forces.
	/// </summary>
	public virtual void ApplyGravityConditions ()  {
		
		gravity.planeAngle = Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward);
		
		if(Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) < 0) { gravity.isClimbing = true; gravity.isDiving = false; }
		else { gravity.isClimbing = false; gravity.isDiving = true; }
		
		if(gravity.isClimbing == true) {
			// pitchAcceleration is the absolute value of that dot times accelerationIntensity. It
			// is the Lerp rate Update uses in level flight.
			gravity.pitchAcceleration = Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) * -1f * gravity.accelerationIntensity; }
		else { gravity.pitchAcceleration = Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) * 1f * gravity.accelerationIntensity; }
		
		
		float newSpeedMultiplyer = gravity.originalMultiplyer;
		float newAcceleration = gravity.originalAcceleration;
		
		if(gravity.applyGravityTweaks) {
			if(gravity.isClimbing) {
			// With originalMultiplyer 2, climbPercentage 20, dot −0.5 and intensity 1, the
			// multiplier becomes 2 − 0.02×20×0.5 = 1.8. Diving adds in the same way using
			// divePercentage.
			newSpeedMultiplyer = gravity.originalMultiplyer - (gravity.originalMultiplyer * 1f/100f) * ((gravity.climbPercentage * 1f)) * Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) * gravity.multiplyerIntensity * -1f;
			}
			else if(gravity.isDiving == true) { 
			newSpeedMultiplyer = gravity.originalMultiplyer + (gravity.originalMultiplyer * 1f/100f) * ((gravity.divePercentage * 1f)) * Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward) * gravity.multiplyerIntensity * 1f;
			}
			
			speed.multiplyer = newSpeedMultiplyer;
		}
		
		// cfBalance is capped at takeOffSpeed.
		if(gravity.cfBalance > speed.takeOffSpeed) { gravity.cfBalance = speed.takeOffSpeed; }
		
		if(gravity.constantForce > 0) {
			if(transform.eulerAngles.x != 45) { 
				Vector3 diveAngles = stallDetection.diveHelper.eulerAngles;
				diveAngles.x = 45; // also for stall manipulation
				stallDetection.diveHelper.eulerAngles = diveAngles;
			}
			if(gravity.constantForce > gravity.invertedForce) {
				// The extra downward push applies only while constantForce is greater than
				// invertedForce, which by GravityUpdateLoop means uiCurrent is below 750.
				thisRigidbody.AddForceAtPosition(-transform.up * (gravity.constantForce * gravity.dropIntensity) * (Time.fixedDeltaTime * 1), forceDrop.position);
			}
		}
		
		if(gravity.stall) {
			// While stalled and pointing between −1 and −0.2, a small nose-down impulse is applied
			// each step. The stall clears once mph is back above the stall threshold or planeAngle
			// rises above −0.5.
			if(gravity.planeAngle > -1 && gravity.planeAngle < -0.2f) {
				thisRigidbody.AddForceAtPosition(-forceNoseDown.up * (gravity.dropIntensity / 2500), forceNoseDown.position, ForceMode.Impulse);
			}
			else { gravity.stall = false; }
				if(speed.mph > speed.stallSpeed + speed.stallOffset || gravity.planeAngle > -0.5f) { gravity.stall = false; }
		}
		
	}

	/// <summary>
	/// Splits cfIntensity between a sinking force and its complement according to displayed speed.
	/// It also eases throttleRatio toward 0 at slider 500 and 1 at slider 1500, at 0.5 per second.
	/// </summary>
	public virtual void GravityUpdateLoop ()  {
		
		gravity.throttleRatio = Mathf.MoveTowards(gravity.throttleRatio, (ui.vSliderValue - 500) / 1000, Time.deltaTime * 0.5f);
		
		// At uiCurrent 750 both forces equal half of cfIntensity. Slower speeds favour
		// constantForce and faster speeds favour invertedForce.
		gravity.constantForce = (1f - speed.uiCurrent / 1500) * gravity.cfIntensity;
		gravity.invertedForce = (speed.uiCurrent / 1500) * gravity.cfIntensity;

		float constantForceWM = 1f - speed.uiCurrent / 1500;
		float invertedForceWM = speed.uiCurrent / 1500;
		
		if(gravity.constantForce > gravity.invertedForce) { gravity.accelMod = (0 + constantForceWM - invertedForceWM) * 3; }
		else { gravity.accelMod = (0 + constantForceWM - invertedForceWM) * 3; }
		
		gravity.accelMod = 0;

	}

	/// <summary>
	/// Reverses the mph conversion before rounding. With uiMultiplyer 0.25, 119 mph gives 476.
	/// </summary>
	public virtual float MphToCurrent (float mph)  {
		return mph * (1f / speed.uiMultiplyer);
	}
	
	/// <summary>
	/// Called every physics step. It feeds the optional cockpit gauges with the same rounded speed
	/// and feet altitude as the status line, plus heading, roll and the lowAngleHelper dot as
	/// pitch.
	/// </summary>
	public virtual void HandleCockpit ()  {
		if(ui.cockpit != null) {
			
			ui.cockpit.speed.current = Mathf.Round(speed.uiCurrent * speed.uiMultiplyer);
			ui.cockpit.altitude.current = Mathf.Round(transform.position.y * 3.281f) + ui.altitudeOffset;
			ui.cockpit.compass.current = transform.localEulerAngles.y;
			ui.cockpit.horizon.wingRot = transform.localEulerAngles.z;
			ui.cockpit.horizon.pitch = Vector3.Dot(transform.forward, stallDetection.lowAngleHelper.forward);
			
		}
	}
	
}
