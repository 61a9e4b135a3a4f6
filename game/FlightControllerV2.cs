/*
 * Flies a tilt-steered plane on a Unity Rigidbody. Update reads the throttle slider and the device
 * accelerometer, eases speed.current and speed.uiCurrent toward the throttle target, animates
 * flaps and gear, and casts rays whose hits go to handleRaycasts, which lands, bounces or calls
 * explode. FixedUpdate turns that shared state into forces at named child transforms, with
 * separate paths for free flight, flight while touching the floor (FlyingOnFloor) and ground
 * rolling. OnGUI draws calibration, throttle and buttons in 960x640 units scaled to the screen,
 * and writes the slider values Update reads. Start must run first: it caches the force transforms
 * by name, inverts the layer masks and stores the first calibration.
 */
using UnityEngine;

/// <summary>
/// Uses the legacy audio and rigidbody shortcuts, so the same GameObject needs an AudioSource and a
/// Rigidbody; all tuning lives in the serialized helper objects declared below.
/// </summary>
[System.Serializable] public class FlightControllerV2 : MonoBehaviour {

	public float lastDebug;
	
	public string planeName;
	/// <summary>
	/// When true, the whole bodies of Update and FixedUpdate are skipped, while OnGUI still draws.
	/// </summary>
	public bool disablePhysics;

	/// <summary>
	/// Holds current (the thrust target eased toward the throttle), uiCurrent (the displayed value,
	/// also used as thrust in flight), and mph, which Update derives from uiCurrent every frame.
	/// </summary>
	public theSpeedClassV2 speed;

	public PitchOverriderV2 pitchOverrider;
	
	/// <summary>
	/// Set in Start to (0,-9.8,0) and added into every per-point force in the flight paths, on top
	/// of whatever gravity the Rigidbody applies itself.
	/// </summary>
	Vector3 thisGravity;
	/// <summary>
	/// Latch so setCalibration runs a second time, once, after Time.time passes 1.5 seconds.
	/// </summary>
	bool ideCalibration;
	
	/// <summary>
	/// Starts Landed; Update switches to Flying when the ground ray misses, and handleRaycasts
	/// switches back to Landed on a slow, safe bottom contact.
	/// </summary>
	public GameMode gameMode = GameMode.Landed;
	
	public Renderer[] deleteObjects;
	
	public thePrefabsV2 prefabs;
	
	/// <summary>
	/// Force points looked up by exact name in Start; tail and nose pairs take pitch and rudder
	/// forces, wing points take roll and damping.
	/// </summary>
	Transform forceWingLeft;
	Transform forceWingRight;
	Transform forceTailLeft;
	Transform forceTailRight;
	Transform forceNoseLeft;
	Transform forceNoseRight;

	Transform forceThrust;
	Transform thisTransform;
	Rigidbody thisRigidbody;
	
	Transform forceStraight;
	Transform forceNoseDown;
	Transform forceNoseUp;
	Transform forceDrop;
	Transform forceDrop2;
	Transform forceDrop3;
	Transform forceDrop4;
	Transform forwardAngleHelper;
	
	/// <summary>
	/// Degrees between the nose and the velocity; wingFriction = 0.1 + |sin(angle)| lies between
	/// 0.1 and 1.1, e.g. 30° gives 0.6, and scales every pitch and roll force.
	/// </summary>
	float angleOfIncidence;
	float wingFriction;
	
	/// <summary>
	/// accelX is the calibrated, reduced pitch input and accelY the turn input scaled by
	/// speed.turnIntensity; both feed the force formulas in FixedUpdate and FlyingOnFloor.
	/// </summary>
	float accelX;
	float accelY;
	float myPitch;
	
	/// <summary>
	/// offsetPitch is the neutral tilt saved by setCalibration, and the sign of calibrationZ picks
	/// which atan2 form is used so live pitch and offset are measured the same way.
	/// </summary>
	float calPitch;
	float offsetPitch;
	float offsetYaw;
	float calibrationZ;
	
	/// <summary>
	/// Vector from each wing point to the body centre; its y part, times speed, adds a forward-axis
	/// drag at a wing that sits lower or higher than the centre.
	/// </summary>
	Vector3 relativeLeftWingPosition;
    Vector3 relativeRightWingPosition;

	bool unloadUnusedMemory;
	
	public GameGUIV2 ui;
	public GearsAndFlapsV2 gearsAndFlaps;
	public StallDetectionV2 stallDetection;
	public LandedV2 landed;
	public LandingV2 landing;
	public EngineAudioV2 engine;
	public GravityEngineV2 gravity;
	public SteeringV2 steering;
	public BouncingV2 bouncing;
	public AngleRaiseV2 angleRaise;
	public WaterV2 water;
	
	public bool turnOffEngineAudioInEditor = true;
	
	/// <summary>
	/// Shared hit buffer reused by most raycasts, so each call overwrites the last result.
	/// </summary>
	RaycastHit hit;
	
	/// <summary>
	/// Inverted in Start, after which raycasts with these masks hit every layer except the listed
	/// bits; the water mask also excludes bit 13.
	/// </summary>
	LayerMask layerMask = 1 << 2 | 1 << 15;
	LayerMask waterLayerMask = 1 << 2 | 1 << 13 | 1 << 15;
	float lowThrottleDiveGravity;
	float flapOffset;
	float gearOffset;
	float currentAcceleration;
	
	Vector3 accel;
	float cacheY;
	
	string uiString;
	
	/// <summary>
	/// Virtual GUI resolution; every Rect in OnGUI is in these units and SetupGUIMatrix scales them
	/// to the real screen.
	/// </summary>
	float originalWidth = 960.0f;  
	float originalHeight = 640.0f;
	
	float newAngleOffset;
	float newSpeedMultiplyer;
    float newAcceleration;
	float offsetMultiplier;
	
	/// <summary>
	/// Weights (1 - uiCurrent/1500) and uiCurrent/1500 computed in GravityUpdateLoop.
	/// </summary>
	float constantForceWM;
	float invertedForceWM;
	
	/// <summary>
	/// scale and the saved svMat are shared by SetupGUIMatrix and EndGUIMatrix, which must be
	/// called as a pair within one OnGUI pass.
	/// </summary>
	Vector3 scale;
    Matrix4x4 svMat;
	
	/// <summary>
	/// Keeps the screen awake, links the cockpit component if an object named "CockPit" exists, and
	/// mutes engine audio so Update can fade it in.
	/// </summary>
	public virtual void Awake () {
	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	

		if (GameObject.Find("CockPit") != null) {
			ui.cockpit = (Cockpit)GameObject.Find("CockPit").GetComponent(typeof(Cockpit));
			ui.cockpit.panel.use550mph = ui.use550mphCockpit;
			
		}
		
		// Update raises volume toward engine.volume by only 0.025 per second, so a target of 0.5
		// takes 20 seconds to reach.
		audio.volume = 0.0f;
	}
	
	public virtual void Start () {
		
		// Turns the listed bits into excluded layers; every Physics.Raycast that passes these
		// masks runs after this point.
		layerMask = ~layerMask;
		waterLayerMask = ~waterLayerMask;
		
		Application.targetFrameRate = 60;
		
		rigidbody.mass = gravity.mass;
		
		if (ui.deactivateRenderersAtStart.Length > 0) {
			for (int allRend = 0; allRend < ui.deactivateRenderersAtStart.Length; allRend++) {
				if (ui.deactivateRenderersAtStart[allRend] != null) {
					ui.deactivateRenderersAtStart[allRend].enabled = false;
				}
	        }
		}
		
		// The scene must contain objects with each of these exact names; if one is missing, Find
		// returns null and the .transform access throws, stopping the rest of Start.
		forceWingLeft = GameObject.Find("forceWingLeft").transform;
		forceWingRight = GameObject.Find("forceWingRight").transform;
		forceTailLeft = GameObject.Find("forceTailLeft").transform;
		forceTailRight = GameObject.Find("forceTailRight").transform;
		forceNoseLeft = GameObject.Find("forceNoseLeft").transform;
		forceNoseRight = GameObject.Find("forceNoseRight").transform;
		
		forceNoseDown = GameObject.Find("forceNoseDown").transform;
		forceNoseUp = GameObject.Find("forceNoseUp").transform;
		forceStraight = GameObject.Find("forceStraight").transform;
		forceDrop = GameObject.Find("forceDrop").transform;
		forceDrop2 = GameObject.Find("forceDrop2").transform;
		forceDrop3 = GameObject.Find("forceDrop3").transform;
		forceDrop4 = GameObject.Find("forceDrop4").transform;
		forwardAngleHelper = GameObject.Find("ForwardAngleHelper").transform;
		
		forceThrust = GameObject.Find("forceThrust").transform;
		thisTransform = transform;
		thisRigidbody = rigidbody;
		thisGravity = new Vector3(0,-9.8f,0);
	
		// Cached so explode can send "crash" to the GUI object.
		ui.gameObjectGUI = (Transform)GameObject.Find("GUI").GetComponent(typeof(Transform));
		
		if (ui.cam == null) {
			ui.cam = (CameraController)GameObject.Find("CameraParent").GetComponent(typeof(CameraController));
		}
		
		ui.comp = (FlightUI)GetComponent("FlightUI");
		
		// First calibration uses whatever tilt the device reports at start; Update repeats it
		// after 1.5 seconds and the calibration dialog repeats it on Continue.
		setCalibration();
		
		prefabs.loaded = null;
		
		// stallPressure multiplies the stall build-up rate in DetectStalling, so it is kept at 1
		// or more.
		if (stallDetection.stallPressure < 1) stallDetection.stallPressure = 1;
		
		// Clamped to 0.1–0.9 because DetectStalling compares a dot product against the band from
		// -threshold to +threshold.
		if (stallDetection.steepThreshhold > 0.9f) stallDetection.steepThreshhold = 0.9f; else if (stallDetection.steepThreshhold < 0.1f) stallDetection.steepThreshhold = 0.1f;
		
		// Snapshots of the configured multiplier and acceleration; ApplyGravityConditions rebuilds
		// the live multiplier from realOriginalMultiplyer each step, and
		// gearsAndFlaps.originalMultiplyer is the base for the flap and gear penalties.
		gravity.originalMultiplyer = speed.multiplier;

		gravity.realOriginalMultiplyer = speed.multiplier;
		gravity.originalAcceleration = speed.acceleration;
		
		gearsAndFlaps.originalMultiplyer = speed.multiplier;
		
		// Slider 0 corresponds to the on rotations and 1 to the off rotations, matching the
		// targets Update uses; flapsUpAtStart moves the pivots to off and sets the slider to 1.
		if (gearsAndFlaps.flapSetup.active) {

			gearsAndFlaps.flapSetup.pivotR.localRotation = gearsAndFlaps.flapSetup.onRotationR;
			gearsAndFlaps.flapSetup.pivotL.localRotation = gearsAndFlaps.flapSetup.onRotationL;
		}
		
		if (gearsAndFlaps.flapSetup.active && gearsAndFlaps.flapSetup.flapsUpAtStart) {
		
			gearsAndFlaps.flapSetup.pivotR.localRotation = gearsAndFlaps.flapSetup.offRotationR;
			gearsAndFlaps.flapSetup.pivotL.localRotation = gearsAndFlaps.flapSetup.offRotationL;
			
			ui.comp.flaps.flapSlider = 1;
		
		}
		
		// Gear starts down unless the plane lands on water; for water planes the gear button is
		// synced to the current gear flag instead.
		if (gearsAndFlaps.gearSetup.active && !landing.landOnWater) {
			
			gearsAndFlaps.gear = true;
			
		}
		
		if (landing.landOnWater) {
		
			ui.comp.gear.toggled = gearsAndFlaps.gear;			
			
		}
		
		// Both gear clips are slowed to 0.4 and the start clip is recorded as current, so Update
		// does not replay wheelsOut while the start clip is the current one.
		if (gearsAndFlaps.gearSetup.animation != null && gearsAndFlaps.gearSetup.startAnimation != string.Empty) {
		
			gearsAndFlaps.gearSetup.animation[gearsAndFlaps.gearSetup.wheelsOut].speed = 0.4f;
			gearsAndFlaps.gearSetup.animation[gearsAndFlaps.gearSetup.wheelsIn].speed = 0.4f;
			
			gearsAndFlaps.gearSetup.animation.Play(gearsAndFlaps.gearSetup.startAnimation);
			
			gearsAndFlaps.gearSetup.currentAnimation = gearsAndFlaps.gearSetup.startAnimation;
			
		}
		
		
		if (Application.isEditor && turnOffEngineAudioInEditor) audio.enabled = false;
		
		AngleRaiseSetup();
		
		
		// Rest height that WaterSFX bobs around and returns to.
		if (water.bobTransform != null) water.originalHeight = water.bobTransform.localPosition.y;
		
		
		
		// Time.timeScale is applied half a second after Start through WeirdSpeedFix; the camera
		// button in OnGUI sets the same value.
		Invoke("WeirdSpeedFix",0.5f);
		
		
		// Clamped to 0.2–1; it scales how strongly each wing point's own velocity is pushed back
		// against in free flight.
		if (speed.wingResistance < 0.2f) speed.wingResistance = 0.2f; else if (speed.wingResistance > 1) speed.wingResistance = 1;
	}
	
	/// <summary>
	/// Called once through Invoke from Start; it only logs and applies speed.timeScale.
	/// </summary>
	public virtual void WeirdSpeedFix () {
		Debug.Log("Weird Speed Fix!");
		Time.timeScale = speed.timeScale;
	}
	
	/// <summary>
	/// Per-frame control logic: input, slider limits, collision rays, speed easing, audio, flaps
	/// and gear, then the flap and gear speed penalty that ApplyGravityConditions reads.
	/// </summary>
	virtual public void Update () {
		
		if (disablePhysics == false) {

			if (bouncing.apply) {
			
				// Below 35% throttle a reduction grows with the slider, e.g.
				// throttlePercentageReduction 20 at 30% gives 6 points off; at 35% and above
				// nothing is taken off.
				if (ui.vSliderPercentage < 35) bouncing.currentThrottleReduction = (bouncing.throttlePercentageReduction / 100) * ui.vSliderPercentage; else bouncing.currentThrottleReduction = 0;
					
				// Sink rate maps linearly onto 0–100%: with minSpeed 2 and maxSpeed 10, falling at
				// 6 gives (6-2)/(10-2) = 50%, and anything at or above maxSpeed gives 100%.
				if (-rigidbody.velocity.y > bouncing.minSpeed) {
					
					if (-rigidbody.velocity.y < bouncing.maxSpeed) {
						
						float distance = -rigidbody.velocity.y - bouncing.minSpeed;
						float range = bouncing.maxSpeed - bouncing.minSpeed;
						bouncing.currentPercentage = (distance / range) * 100;
					
					} else bouncing.currentPercentage = 100;
					
				} else bouncing.currentPercentage = 0;
				
				// Bounce uses this as its impulse: force 100 at 50% with a 6-point reduction gives
				// 1 × (50 - 6) = 44.
				bouncing.currentForce = (bouncing.force / 100) * (bouncing.currentPercentage - bouncing.currentThrottleReduction);
			
			
			}

			//toogle brakes button
			if (ui.comp.brakes.toggled) {
				// Update rewrites brake from the toggle every frame, so the 0.15 the OnGUI button
				// sets lasts only until the next Update; from here on brake is nonzero exactly
				// when the toggle is on.
				speed.brake = 0.2f;
			} else speed.brake = 0;
			
			// Swaps the accelerometer axes (x takes y, y takes minus x); FixedUpdate and
			// setCalibration apply the same remap, and the calibration offsets only line up if all
			// three stay identical.
			accel = Input.acceleration;
			var tmp = accel.x;
			accel.x = accel.y;
			accel.y = -tmp;
			
			// pullingUp marks a tilt band on z; FlyingOnFloor applies its pitch and roll forces
			// only while it is true.
			if (accel.z > 0.2f && accel.z < 0.8f) {
				
				landing.pullingUp = true;
				
			} else landing.pullingUp = false;

			if ((Time.time > 1.5f) && ideCalibration == false) {
				ideCalibration = true;
				setCalibration();
			} 

			if (unloadUnusedMemory == false) {
				
				unloadUnusedMemory = true;
				Resources.UnloadUnusedAssets();
				
			}
		
			// While grounded or touching the floor, the slider floor is 0 and its top eases toward
			// groundedVSlider, or toward 25 with brakes on; vSliderValue is rebuilt from the
			// percentage so the knob keeps its relative position while the range moves.
			if (gameMode == GameMode.Landed || landing.collidingWithFloor > 0) {

				ui.minVSlider = 0;
			
				if (speed.brake == 0 || !ui.comp.brakes.toggled) {
					
					ui.maxVSlider = Mathf.Lerp(ui.maxVSlider,ui.groundedVSlider, Time.deltaTime);
					
					ui.vSliderValue = (ui.maxVSlider / 100) * ui.vSliderPercentage;

				} else {
				
					ui.maxVSlider = Mathf.Lerp(ui.maxVSlider,25, Time.deltaTime);

					ui.vSliderValue = (ui.maxVSlider / 100) * ui.vSliderPercentage;
					
				}
				
			} else if (gameMode == GameMode.Flying) {
				
				ui.minVSlider = 1;
				
				ui.maxVSlider = Mathf.Lerp(ui.maxVSlider, ui.flyingVSlider, Time.deltaTime);
				ui.vSliderValue = (ui.maxVSlider / 100) * ui.vSliderPercentage;
				
			}
			
			// On the ground a slider value of 1 or less snaps to 0, letting the plane idle.
			if (gameMode == GameMode.Flying) ui.minVSlider = 1;
			else if (gameMode == GameMode.Landed) {
				ui.minVSlider = 0;
				if (ui.vSliderValue <= 1) ui.vSliderValue = 0;
			}
			
			if (gameMode == GameMode.Flying) {

				landed.steering = accel.y * landed.steeringMultiplier;
				
				// Dead zone: the threshold is subtracted from the steering magnitude and anything
				// inside ±threshold becomes 0.
				if (landed.steering > landed.steerIgnoreThreshold) landed.steering = landed.steering - landed.steerIgnoreThreshold; else if (landed.steering < -landed.steerIgnoreThreshold) landed.steering = landed.steering + landed.steerIgnoreThreshold; else landed.steering = 0;

				// Counts down while flying; Landed mode resets it to 1 each frame, so after
				// leaving the ground handleRaycasts cannot start a floor contact for about a
				// second.
				if (landing.blockFloorCollide > 0) landing.blockFloorCollide = landing.blockFloorCollide - Time.deltaTime; else landing.blockFloorCollide = 0;
				
				landed.steering = 0;
				
				if (Vector3.Angle(transform.forward, landing.landingHelper.forward) < 45) {
				
					landing.safeAngle = true;
				
				} else landing.safeAngle = false;
				
				
				// localEulerAngles reports 0–360, so this accepts a roll within 15° of level on
				// either side.
				if ((transform.localEulerAngles.z >= 0 && transform.localEulerAngles.z <= 15) || (transform.localEulerAngles.z >= 345 && transform.localEulerAngles.z <= 360)) {
				
					landing.safeSideAngle = true;
				
				} else landing.safeSideAngle = false;
				
				// In flight okToLand needs only the two angle checks; handleRaycasts separately
				// requires mph at or below takeOffSpeed before landing.
				if (landing.safeAngle == true && landing.safeSideAngle == true) landing.okToLand = true; else landing.okToLand = false;
				
				
				if (Vector3.Angle(transform.forward, landing.landingHelper.forward) < 40) {
				
					landing.safeAngle = true;
				
				} else landing.safeAngle = false;
				
				
				// Six rays around the plane; only the downward one passes fromBottom = true, so
				// every other hit is treated as a side, front or top impact by handleRaycasts. The
				// front reach is frontCollisionDistance from the end of FixedUpdate.
				if (Physics.Raycast(thisTransform.position, thisTransform.forward, out hit, landing.frontCollisionDistance, layerMask)) handleRaycasts(hit,false,"front");
				
				if (Physics.Raycast(thisTransform.position, thisTransform.forward * -1, out hit, 0.5f, layerMask)) handleRaycasts(hit,false,"back");
				
				if (Physics.Raycast(thisTransform.position, thisTransform.up, out hit, 2, layerMask)) handleRaycasts(hit,false,"top");
				if (Physics.Raycast(thisTransform.position, thisTransform.up * -1, out hit, 2, layerMask)) handleRaycasts(hit,true,"bottom");
				
				if (Physics.Raycast(thisTransform.position, thisTransform.right, out hit, landed.planeWingspan, layerMask)) handleRaycasts(hit,false,"right");
				if (Physics.Raycast(thisTransform.position, thisTransform.right * -1, out hit, landed.planeWingspan, layerMask)) handleRaycasts(hit,false,"left");
			
			} else if (gameMode == GameMode.Landed) {
				
				// Holding these at their reset values while Landed means no floor-contact timer or
				// stall state carries over into the next takeoff.
				landing.blockFloorCollide = 1;
				
				landing.collidingWithFloor = 0;
				
				stallDetection.stalled = false;
				stallDetection.stallValue = 0;
				
				landed.steering = accel.y * landed.steeringMultiplier;
				
				// Same dead zone as in flight: with threshold 0.1, a raw 0.25 becomes 0.15 and a
				// raw 0.05 becomes 0.
				if (landed.steering > landed.steerIgnoreThreshold) landed.steering = landed.steering - landed.steerIgnoreThreshold; else if (landed.steering < -landed.steerIgnoreThreshold) landed.steering = landed.steering + landed.steerIgnoreThreshold; else landed.steering = 0;
				
				gravity.stall = false;
				
				// On the ground only front, top and side rays are cast; there is no back or bottom
				// ray, so ground contact here never lands or crashes through the bottom branch.
				if (Physics.Raycast(thisTransform.position, thisTransform.forward, out hit, 5, layerMask)) handleRaycasts(hit,false,"front");
				
				if (Physics.Raycast(thisTransform.position, thisTransform.up, out hit, 5, layerMask)) handleRaycasts(hit,false,"top");
				
				if (Physics.Raycast(thisTransform.position, thisTransform.right, out hit, landed.planeWingspan, layerMask)) handleRaycasts(hit,false,"right");
				if (Physics.Raycast(thisTransform.position, thisTransform.right * -1, out hit, landed.planeWingspan, layerMask)) handleRaycasts(hit,false,"left");
									
				if (Vector3.Angle(transform.forward, landing.landingHelper.forward) < 40) {
				
					landing.safeAngle = true;
				
				} else landing.safeAngle = false;
				
				if ((transform.localEulerAngles.z >= 0 && transform.localEulerAngles.z <= 15) || (transform.localEulerAngles.z >= 345 && transform.localEulerAngles.z <= 360)) {
				
					landing.safeSideAngle = true;
				
				} else landing.safeSideAngle = false;
				
				// Landed mode also requires mph below safeSpeed.
				if (landing.safeAngle == true && landing.safeSideAngle == true && speed.mph < landing.safeSpeed) landing.okToLand = true; else landing.okToLand = false;
				
				
				// The ray starts 5 units above the pivot, so groundDistance includes those 5
				// units; with planeHeight 6 the ray misses once the pivot is more than 2 units
				// above ground, and the mode flips to Flying.
				if (Physics.Raycast(transform.position + new Vector3(0,5,0), -Vector3.up, out landed.goundHit, landed.planeHeight + 1, layerMask)) {
				
					landed.groundDistance = landed.goundHit.distance;
					
					if (Application.isEditor) Debug.DrawLine(transform.position, landed.goundHit.point);
					
				} else if (gameMode != GameMode.Flying) {
					
					gameMode = GameMode.Flying;
					ConvertThrottleSettings();
					ResetLandedMode();
				
				}
				
				
				// Lifts the plane back to planeHeight; the blend factor dt × planeHeight × 5 is
				// about 0.5 at 60 fps with planeHeight 6, closing half the gap each frame.
				if (landed.groundDistance < landed.planeHeight) {
				
					Vector3 position = transform.position;
					position.y = Mathf.Lerp(transform.position.y, transform.position.y + (landed.planeHeight - landed.groundDistance), Time.deltaTime * landed.planeHeight *  5);
					transform.position = position;
					
				}
				
				
			}
			
			// Unmasked long ray that refreshes groundDistance every frame in both modes,
			// overwriting the value the masked rays above stored.
			if (Physics.Raycast(transform.position + new Vector3(0,5,0), -Vector3.up, out landed.goundHit, 1000)) {
			
				landed.groundDistance = landed.goundHit.distance;
			
			}
			
			if (ui.changingCamera > 0) ui.changingCamera = ui.changingCamera - Time.deltaTime; else ui.changingCamera = 0;
			
			
			// collidingWithFloor is a countdown; handleRaycasts sets it to 0.25, so floor contact
			// lasts a quarter second after the last qualifying hit.
			if (landing.collidingWithFloor > 0) landing.collidingWithFloor = landing.collidingWithFloor - Time.deltaTime; else landing.collidingWithFloor = 0;
			
			// slowingDown is true when the throttle target (slider × multiplier) is below the
			// current speed, and picks deceleration over acceleration below.
			if (ui.vSliderValue * speed.multiplier < speed.current) speed.slowingDown = true; else speed.slowingDown = false;
			
			currentAcceleration = 0;
				
			if (gameMode == GameMode.Flying) {
				
				if (speed.slowingDown) currentAcceleration = speed.decceleration; else currentAcceleration = speed.acceleration;
				
			} else {
				
				if (speed.slowingDown) currentAcceleration = speed.groundDeceleration; else currentAcceleration =speed.groundAcceleration;
			
			}
			
			// speed.current moves toward slider × multiplier. On the ground with a slider value up
			// to 520 the step is four times larger: groundAcceleration 50 and multiplier 2 give
			// 400 per second, so a target of 800 is reached from 0 in 2 seconds.
			if (speed.current >= 0) {
				
				if (ui.vSliderValue <= 520 && gameMode == GameMode.Landed) {
				
					speed.current = Mathf.MoveTowards(speed.current, ui.vSliderValue * speed.multiplier, Time.deltaTime * currentAcceleration * speed.multiplier * 4);
				}
				else if (speed.mph >= (speed.takeOffSpeed + 10) && gameMode == GameMode.Landed && speed.slowingDown == true) {
				
					// Fast ground roll while slowing uses ten times groundAcceleration, so
					// throttling back above takeoff speed sheds speed quickly.
					speed.current = Mathf.MoveTowards(speed.current, ui.vSliderValue * speed.multiplier, Time.deltaTime * speed.groundAcceleration * speed.multiplier * 10);
					
				} else {
					
					speed.current = Mathf.MoveTowards(speed.current, ui.vSliderValue * speed.multiplier, Time.deltaTime * currentAcceleration * speed.multiplier);
				
				}
				
			} else {
			
				// A negative current speed recovers toward the target at a flat 500 per second.
				speed.current = Mathf.MoveTowards(speed.current, ui.vSliderValue * speed.multiplier, Time.deltaTime * 500);
			
			}
			
			
			if (speed.idle == false) {
                // Steep climb (dot with lowAngleHelper below -0.8): the displayed speed moves
                // toward verticalClimbSpeed × multiplier at 125 per second, regardless of
                // throttle.
                if (gravity.isClimbing && landing.collidingWithFloor == 0 && gameMode == GameMode.Flying && !(Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) >= -0.8f)) speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  gravity.verticalClimbSpeed * speed.multiplier, 125 * Time.deltaTime);
				if (gravity.isDiving && gameMode == GameMode.Flying  && landing.collidingWithFloor == 0) {
					
					// Shallow dive: if throttle asks for more, the speed eases toward it with a
					// rate of pitchAcceleration × acceleration × dt; otherwise it creeps upward by
					// the dive term below.
					if (Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) < 0.8f) {
								
						if (gravity.pitchAcceleration < 0.01f) gravity.pitchAcceleration = 0.01f;
						
						if (ui.vSliderValue * speed.multiplier > speed.uiCurrent) {
							speed.uiCurrent = Mathf.Lerp(speed.uiCurrent, ui.vSliderValue * speed.multiplier, gravity.pitchAcceleration * currentAcceleration * Time.deltaTime);
						
						} else {
							
							// Example at dt 0.02, pitchAcceleration 0.5, diveMultiplier 2:
							// (0.02/3) × (10 × 2) ≈ 0.133 per frame; the floor below keeps the
							// gain at least dt, i.e. 1 unit per second.
							lowThrottleDiveGravity = ((Time.deltaTime / 3) * ((gravity.pitchAcceleration * 20) * gravity.diveMultiplier));
							if (lowThrottleDiveGravity < Time.deltaTime) lowThrottleDiveGravity = Time.deltaTime; 
							
							speed.uiCurrent = speed.uiCurrent + lowThrottleDiveGravity;
							
						}
						
					}
					
					// Steep dive (dot 0.8 or more): speed climbs toward the slider's maximum ×
					// multiplier at 125 per second.
					if (Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) >= 0.8f) speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  ui.maxVSlider * speed.multiplier,  125 * Time.deltaTime);
					
				
				} else if (gameMode == GameMode.Flying) {
					
					// Flying while touching the floor above takeoff speed: the display follows
					// throttle at 300 per second with brakes, 50 without.
					if (speed.mph > speed.takeOffSpeed && landing.collidingWithFloor != 0) {
					
						if (speed.brake > 0 || ui.comp.brakes.toggled) {						
							speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  ui.vSliderValue * speed.multiplier,  300 * Time.deltaTime);
						}
						else speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  ui.vSliderValue * speed.multiplier,  50 * Time.deltaTime);
						
					} else {
					
						// Any other level flight uses a fixed 0.01 pitchAcceleration, so the Lerp
						// factor is tiny and the speed drifts slowly toward the throttle target.
						gravity.pitchAcceleration = 0.01f;
						speed.uiCurrent = Mathf.Lerp(speed.uiCurrent, ui.vSliderValue * speed.multiplier, gravity.pitchAcceleration * currentAcceleration * Time.deltaTime);
						
					}
					
				} else if (gameMode == GameMode.Landed) {
				
					// Above takeoff on the ground, slowing copies toward speed.current at 1000 per
					// second, so the display tracks the physics speed almost immediately.
					if (speed.mph > speed.takeOffSpeed) {
						
						if (speed.slowingDown) speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  speed.current,  1000 * Time.deltaTime); else speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  ui.vSliderValue * speed.multiplier,  Time.deltaTime * speed.groundAcceleration * speed.multiplier);
						
					}

					else if (speed.mph <= speed.takeOffSpeed) {
						
						if (!speed.slowingDown) {

							speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  ui.vSliderValue * speed.multiplier,  Time.deltaTime * speed.groundAcceleration * speed.multiplier);


						} else {
						
							if (speed.brake > 0 || ui.comp.brakes.toggled) {
								// Braking below takeoff speed multiplies ground deceleration by
								// 7.5.
								speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  ui.vSliderValue * speed.multiplier,  Time.deltaTime * speed.groundDeceleration * 7.5f * speed.multiplier);
							}
							else speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  ui.vSliderValue * speed.multiplier,  Time.deltaTime * speed.groundDeceleration * speed.multiplier);
						
							// While slowing below takeoff speed the physics speed is overwritten
							// with the displayed speed, so both fall together.
							speed.current = speed.uiCurrent;
						}
						
					}
					
				}
				
			} else {
				
				// Idle, set by FixedUpdate when stopped, drains the displayed speed at
				// groundAcceleration × multiplier × 4 per second.
				speed.uiCurrent = Mathf.MoveTowards(speed.uiCurrent,  0, Time.deltaTime * speed.groundAcceleration * (speed.multiplier * 2)*2);
				
			}
			
			// mph is the rounded product of uiCurrent and uiMultiplier; MphToCurrent reverses it
			// without the rounding.
			speed.mph = Mathf.Round(speed.uiCurrent*speed.uiMultiplier);

			// Engine pitch follows a quarter of the slider percentage: 100% gives 25, so pitch =
			// clamp(0.25 + 0.5, 0.5, 0.75) = 0.75 × smoother; 50% gives 0.625 × smoother.
			speed.audioCurrent = Mathf.MoveTowards(speed.audioCurrent, (ui.vSliderPercentage/4),Time.deltaTime*speed.audioSpeed);
			
			audio.pitch = Mathf.Clamp((speed.audioCurrent/100) + 0.5f, 0.5f, 0.75f) * engine.smoother;
			
			if (audio.volume < engine.volume) audio.volume = Mathf.MoveTowards(audio.volume, engine.volume, 0.025f * Time.deltaTime);
			
			if (gravity.applyGravityTweaks) GravityUpdateLoop();
			
			if (gravity.stallUI > 0) gravity.stallUI = gravity.stallUI - Time.deltaTime; else gravity.stallUI = 0;
			
			// Raises the stall warning when mph is within 5% above stall speed (stallSpeed 100
			// triggers at 105 or less); it then fades out over one second once speed recovers.
			if (speed.mph <= speed.stallSpeed + (speed.stallSpeed / 100) * 5 && gameMode == GameMode.Flying) gravity.stallUI = 1;
			
			// Cooldowns for the flap and gear buttons; the gear button sets 2 seconds and is
			// ignored until this reaches 0.
			if (gearsAndFlaps.flapsButtonBlock > 0) gearsAndFlaps.flapsButtonBlock = gearsAndFlaps.flapsButtonBlock -	Time.deltaTime; else gearsAndFlaps.flapsButtonBlock = 0;
			if (gearsAndFlaps.gearButtonBlock > 0) gearsAndFlaps.gearButtonBlock = gearsAndFlaps.gearButtonBlock -	Time.deltaTime; else gearsAndFlaps.gearButtonBlock = 0;
			
			// The gear button stays disabled on the ground, so the gear can only be toggled in
			// flight.
			if (gameMode == GameMode.Landed) ui.comp.gear.disabled = true; else ui.comp.gear.disabled = false;
			
			// A press inside the flap control, while the UI is visible and not in cooldown, only
			// arms playFlapAudio; the sound is played on release further down.
			if (((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButton(0)) && 
			
				((Input.touchCount > 0 && ui.comp.flaps.rect.Contains(Input.GetTouch(0).position)  && ui.alpha > 0.5f && gearsAndFlaps.flapsButtonBlock == 0) 
					|| ((ui.comp.flaps.rect.Contains(Input.mousePosition) && ui.alpha > 0.5f && gearsAndFlaps.flapsButtonBlock == 0)))) gearsAndFlaps.playFlapAudio = true;
			
			if (gearsAndFlaps.flapSetup.active) {
				
				if (gearsAndFlaps.flapSetup.audio != null && gearsAndFlaps.flapSetup.movingAudio != null && gearsAndFlaps.flapSetup.endAudio != null) {
					
					// While either flap pivot is still moving the moving clip loops; once both are
					// aligned the end clip plays once. Comparing the clip first stops Play from
					// restarting every frame.
					if (!ui.comp.flaps.flapsAllignedL || !ui.comp.flaps.flapsAllignedR) {
						if (gearsAndFlaps.flapSetup.audio.clip != gearsAndFlaps.flapSetup.movingAudio) {
							
							gearsAndFlaps.flapSetup.audio.clip = gearsAndFlaps.flapSetup.movingAudio;
							gearsAndFlaps.flapSetup.audio.loop = true;
							gearsAndFlaps.flapSetup.audio.Play();
						}
					
					} else if (ui.comp.flaps.flapsAllignedL == true || ui.comp.flaps.flapsAllignedR == true) {
						
						if (gearsAndFlaps.flapSetup.audio.clip != gearsAndFlaps.flapSetup.endAudio) {
							gearsAndFlaps.flapSetup.audio.clip = gearsAndFlaps.flapSetup.endAudio;
							gearsAndFlaps.flapSetup.audio.loop = false;
							gearsAndFlaps.flapSetup.audio.Play();
						}
					
					}
				
				}
				
				// Plays the armed flap sound only after every touch and the mouse button are
				// released.
				if (gearsAndFlaps.playFlapAudio && Input.touchCount == 0 && !(Input.GetMouseButton(0)) && gearsAndFlaps.flapSetup.audio != null) {
					
					gearsAndFlaps.flapSetup.audio.Stop();
					gearsAndFlaps.flapSetup.audio.Play();
					
					gearsAndFlaps.playFlapAudio = false;
					
				}
				
				// This block runs only while the left flap is not aligned, so once it reaches its
				// target the pivot is left alone until flapsAllignedL is false again.
				if (ui.comp.flaps.flapsAllignedL == false) {
					
					Quaternion targetR = new Quaternion();
					
					if (ui.comp.flaps.flapSlider == 0) {
						
						targetR = gearsAndFlaps.flapSetup.onRotationL;
							
					} else if (ui.comp.flaps.flapSlider == 1) {
						
						targetR = gearsAndFlaps.flapSetup.offRotationL;
								
					} else if (ui.comp.flaps.flapSlider != 0 && ui.comp.flaps.flapSlider != 1) {
						
						// Intermediate slider values rotate from the on pose about local X by that
						// share of the on–off angle: poses 30° apart at slider 0.5 give 15°.
						float angle = Quaternion.Angle(gearsAndFlaps.flapSetup.onRotationL, gearsAndFlaps.flapSetup.offRotationL) * ui.comp.flaps.flapSlider;
						var q = Quaternion.AngleAxis(angle, Vector3.right);

						targetR = gearsAndFlaps.flapSetup.onRotationL * q;
						
					}

					// Turns at most 10 degrees per second and counts as aligned within 0.4°.
					gearsAndFlaps.flapSetup.pivotL.localRotation = Quaternion.RotateTowards(gearsAndFlaps.flapSetup.pivotL.localRotation, targetR, Time.deltaTime * 10);
					
					if (Quaternion.Angle(gearsAndFlaps.flapSetup.pivotL.localRotation, targetR) < 0.4f) ui.comp.flaps.flapsAllignedL = true; else ui.comp.flaps.flapsAllignedL = false;
					
				}
				
				// The right flap repeats the left flap's steps with the right-hand rotations.
				if (ui.comp.flaps.flapsAllignedR == false) {
	
					Quaternion targetR = new Quaternion();
					
					if (ui.comp.flaps.flapSlider == 0) {
						
						targetR = gearsAndFlaps.flapSetup.onRotationR;
						
					} else if (ui.comp.flaps.flapSlider == 1) {
						
						targetR = gearsAndFlaps.flapSetup.offRotationR;
						
					} else if (ui.comp.flaps.flapSlider != 0 && ui.comp.flaps.flapSlider != 1) {
						
						float angle = Quaternion.Angle(gearsAndFlaps.flapSetup.onRotationR, gearsAndFlaps.flapSetup.offRotationR) * ui.comp.flaps.flapSlider;
						var q = Quaternion.AngleAxis(angle, Vector3.right);

						targetR = gearsAndFlaps.flapSetup.onRotationR * q;
						
					}
					
					gearsAndFlaps.flapSetup.pivotR.localRotation = Quaternion.RotateTowards(gearsAndFlaps.flapSetup.pivotR.localRotation, targetR, Time.deltaTime * 10);
					
					if (Quaternion.Angle(gearsAndFlaps.flapSetup.pivotR.localRotation, targetR) < 0.4f) ui.comp.flaps.flapsAllignedR = true; else ui.comp.flaps.flapsAllignedR = false;
				
				}
			
			}
			
			if (gearsAndFlaps.gearSetup.active) {
				
				// Gear down replays wheelsOut unless the start clip is still current; gear up
				// replays wheelsIn. currentAnimation records which was last requested.
				if (gearsAndFlaps.gearSetup.animation != null && gearsAndFlaps.gear == true && gearsAndFlaps.gearSetup.currentAnimation != gearsAndFlaps.gearSetup.startAnimation) { 
				
					gearsAndFlaps.gearSetup.animation.Play(gearsAndFlaps.gearSetup.wheelsOut);
					
					gearsAndFlaps.gearSetup.currentAnimation = gearsAndFlaps.gearSetup.wheelsOut;
					
				} else if (gearsAndFlaps.gearSetup.animation != null && gearsAndFlaps.gear == false) { 
					
					gearsAndFlaps.gearSetup.animation.Play(gearsAndFlaps.gearSetup.wheelsIn);
					
					gearsAndFlaps.gearSetup.currentAnimation = gearsAndFlaps.gearSetup.wheelsIn;
					
				}
				
			} else ui.comp.gear.disabled = true;
			
			flapOffset = 0;
			gearOffset = 0;

			if (gearsAndFlaps.flapSetup.active) {

				// Flaps cost up to 10% of the base multiplier, scaled by (1 - slider): base 2 with
				// slider 0 costs 0.2, and slider 1 costs nothing.
				flapOffset = (gearsAndFlaps.originalMultiplyer / 100 * 10) * (1-ui.comp.flaps.flapSlider);
				
				// Any active flap setup lowers the effective stall speed by 4 mph in the checks
				// that add stallOffset.
				speed.stallOffset = -4;
			} else speed.stallOffset = 0;
			
			// Gear down costs another 10%, so base 2 with full flaps and gear gives 2 - 0.2 - 0.2
			// = 1.6.
			if (gearsAndFlaps.gear) gearOffset = (gearsAndFlaps.originalMultiplyer / 100 * 10);
			
			gearsAndFlaps.calculatedMultiplyer = gearsAndFlaps.originalMultiplyer - flapOffset - gearOffset;
			
			// ApplyGravityConditions recomputes the same figure from realOriginalMultiplyer using
			// these two offsets.
			gravity.originalMultiplyer = gearsAndFlaps.calculatedMultiplyer;

		}
		

	}
	
	/// <summary>
	/// Physics step: turns inputs and the speeds computed in Update into forces, switching between
	/// free flight, floor contact and ground rolling.
	/// </summary>
	virtual public void FixedUpdate () {
		
		// Nothing is applied during the first half second after the level loads.
		if (!(Time.timeSinceLevelLoad <= 0.5f) ) {

		if (disablePhysics == false) {
			
			// Order matters here: pitch reduction is computed before the pitch input uses it, and
			// steering.isTurning is cleared before the ground branch may set it.
			WaterSFX();
			
			PitchOverrides();
			
			steering.isTurning = false;
			
			HandleCockpit();
			
			if (angleRaise.apply) AngleRaise();
		
			// After 3 seconds, any ground within 2 units below a Landed plane with a gear system
			// and gear up destroys it, except on Water or WaterTop surfaces for planes that land
			// on water.
			if (gameMode == GameMode.Landed && !(Time.time <= 3) && Physics.Raycast(thisTransform.position, thisTransform.up * -1, out hit, 2, layerMask)) {
			
				if ((gearsAndFlaps.gearSetup.active && gearsAndFlaps.gear == false && landing.landOnWater == false) || (gearsAndFlaps.gearSetup.active && gearsAndFlaps.gear == false && landing.landOnWater == true && hit.transform.tag != "Water" && hit.transform.tag != "WaterTop")) {
					
					explode("landed with no wheels!", false);
					
				}
				
			}
			
			accel = Input.acceleration;
			var tmp = accel.x;
			accel.x = accel.y;
			accel.y = -tmp;
			
			if (gameMode == GameMode.Flying) {
				
				// Rudder is a couple: a nose point pushed one way and the opposite tail point the
				// other; the slider's sign picks the pair and also flips the direction. Slider 1
				// with intensity 10 gives 2 at each point.
				if (ui.comp.rudderSlider > 0) {
					
					thisRigidbody.AddForceAtPosition(forceNoseLeft.right * (ui.comp.rudderSlider / 5 * speed.rudderIntensity), forceNoseLeft.position, ForceMode.Force);
					thisRigidbody.AddForceAtPosition((forceTailRight.right * -1) * (ui.comp.rudderSlider / 5 * speed.rudderIntensity), forceTailRight.position, ForceMode.Force);
					
				} else {
				
					thisRigidbody.AddForceAtPosition(forceNoseRight.right * (ui.comp.rudderSlider / 5 * speed.rudderIntensity), forceNoseRight.position, ForceMode.Force);
					thisRigidbody.AddForceAtPosition((forceTailLeft.right * -1) * (ui.comp.rudderSlider / 5 * speed.rudderIntensity), forceTailLeft.position, ForceMode.Force);			
				
				}
			}
			
			if (gameMode == GameMode.Flying) {
				
				// While the floor-contact timer runs, FlyingOnFloor replaces the whole free-flight
				// force block.
				if (landing.collidingWithFloor > 0) {
					
					FlyingOnFloor();
					
				} else {
					
					rigidbody.constraints = RigidbodyConstraints.None;
						
						// Live pitch uses the same atan2 form as setCalibration, selected by the
						// calibration's z sign, so the two angles are comparable.
						if (calibrationZ > 0) {
						
							myPitch = -Mathf.Atan2(accel.x, accel.z) * 180 / Mathf.PI;
						
						} else {
						
							myPitch = Mathf.Atan2(accel.x, -accel.z) * 180 / Mathf.PI;
						
						}
						
						// wrapAngle(a) is 180 - a, so this equals (myPitch - offsetPitch)/360:
						// offset 30 and live 48 give (150 - 132)/360 = 0.05.
						calPitch = (wrapAngle(offsetPitch) - wrapAngle(myPitch)) / 360;
					
						calPitch = ApplyPitchReduction(calPitch);
					
					// Above stall speed (with the flap offset) and not stalled, thrust is the
					// displayed speed at the thrust point; active flaps add a small lift of (1 -
					// slider) × 0.02 at the nose-up point.
					if (speed.mph > speed.stallSpeed + speed.stallOffset && gravity.stall == false) {
						
						thisRigidbody.AddForceAtPosition(thisTransform.forward * speed.uiCurrent, forceThrust.position);
						
						if (gearsAndFlaps.flapSetup.active) thisRigidbody.AddForceAtPosition(forceNoseUp.up * (1-ui.comp.flaps.flapSlider) * 0.02f, forceNoseUp.position, ForceMode.Force);
						
					} else {
						
						// planeAngle is the dot with lowAngleHelper, negative while climbing;
						// between -1 and -0.2 at stall speed the stall flag is set and, below
						// slider 800, a downward push is added at the drop point.
						if (speed.mph <= speed.stallSpeed + speed.stallOffset && gravity.planeAngle > -1 && gravity.planeAngle < -0.2f) {
							
							gravity.stall = true;
							
							if (ui.vSliderValue < 800) thisRigidbody.AddForceAtPosition(-forceDrop.up * (gravity.constantForce * gravity.dropIntensity * (Time.fixedDeltaTime * 5)), forceDrop.position, ForceMode.Force);
							
						} else gravity.stall = false;
						
						// Below stall speed thrust is still applied, and four equal pushes along
						// forwardAngleHelper act at the four drop points.
						thisRigidbody.AddForceAtPosition(thisTransform.forward * (speed.uiCurrent * 1), forceThrust.position, ForceMode.Force);
						
						thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity * (Time.fixedDeltaTime * 1)), forceDrop.position, ForceMode.Force);
						thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity * (Time.fixedDeltaTime * 1)), forceDrop2.position, ForceMode.Force);
						thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity * (Time.fixedDeltaTime * 1)), forceDrop3.position, ForceMode.Force);
						thisRigidbody.AddForceAtPosition(forwardAngleHelper.forward * (gravity.constantForce * gravity.dropIntensity * (Time.fixedDeltaTime * 1)), forceDrop4.position, ForceMode.Force);
						
					}
					
					angleOfIncidence = Vector3.Angle(thisTransform.forward, thisRigidbody.velocity);
				
					wingFriction = 0.1f + Mathf.Abs((Mathf.Sin(angleOfIncidence * Mathf.Deg2Rad)));
					
					accelX = calPitch;
					
					// Keeps the pitch term from being exactly zero.
					if (Mathf.Abs(accelX) == 0) accelX = 0.0001f;
					
					accelY = accel.y * 1;
					accelY = accelY * speed.turnIntensity;
					
					relativeLeftWingPosition = thisTransform.position - forceWingLeft.position;
					relativeRightWingPosition = thisTransform.position - forceWingRight.position;
						
					// Tail points get gravity, a 0.1 damping of their own velocity and a lift of 5
					// × accelX × wingFriction along up: accelX 0.05 at wingFriction 0.6 gives
					// 0.15.
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceTailLeft.position) * 0.1f
						+ -thisTransform.up*5*-accelX * wingFriction, forceTailLeft.position);

					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceTailRight.position) * 0.1f
						+ -thisTransform.up*5*-accelX * wingFriction, forceTailRight.position);
				
					// Nose points get only gravity and damping; pitch control acts through the
					// tail.
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceNoseLeft.position) * 0.1f, forceNoseLeft.position);
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceNoseRight.position) * 0.1f, forceNoseRight.position);
				
					// Wing points: damping by wingResistance, opposite ±2 × accelY × wingFriction
					// lifts that roll the plane, and a forward drag from the wing's height offset
					// times speed × 0.0025; 1 unit of offset at speed 40 gives 0.1.
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceWingLeft.position) * speed.wingResistance
						+ thisTransform.up*2*-accelY * wingFriction
						- (thisTransform.forward * relativeLeftWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingLeft.position, ForceMode.Force);

					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceWingRight.position) * speed.wingResistance
						+ thisTransform.up*2*accelY * wingFriction
						- (thisTransform.forward * relativeRightWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingRight.position, ForceMode.Force);
					
					// Stall detection here may also move the plane down directly;
					// ApplyGravityConditions then updates climb/dive state, the multiplier and
					// drop forces.
					if (stallDetection.activated) DetectStalling(true);
					
					ApplyGravityConditions();
					
					speed.idle = false;
					
				} //end of else (if player not touching floor) 
			
			} else if (gameMode == GameMode.Landed) {
				
				if (calibrationZ > 0) {
					
					myPitch = -Mathf.Atan2(accel.x, accel.z) * 180 / Mathf.PI;
					
				} else {
					
					myPitch = Mathf.Atan2(accel.x, -accel.z) * 180 / Mathf.PI;
					
				}
				
				// On the ground the live pitch can be held at takeOffMinPitch or above before
				// calibration is applied.
				if (landed.useTakeOffMinPitch && myPitch < landed.takeOffMinPitch) myPitch = landed.takeOffMinPitch;
				calPitch = (wrapAngle(offsetPitch) - wrapAngle(myPitch)) / 360;
				
				calPitch = ApplyPitchReduction(calPitch);
				
				// At or above takeoff speed the free-flight force model runs with fixed 0.25 wing
				// damping and speed.current as thrust.
				if (speed.mph >= speed.takeOffSpeed) {
					
					rigidbody.constraints = RigidbodyConstraints.None;
					
					if (speed.current > 0) thisRigidbody.AddForceAtPosition(thisTransform.forward * speed.current, forceThrust.position);
					
					angleOfIncidence = Vector3.Angle(thisTransform.forward, thisRigidbody.velocity);
					
					wingFriction = 0.1f + Mathf.Abs((Mathf.Sin(angleOfIncidence * Mathf.Deg2Rad)));
					
					accelX = calPitch;
					
					accelY = accel.y * 1;
					accelY = accelY * speed.turnIntensity;
					
					relativeLeftWingPosition = thisTransform.position - forceWingLeft.position;
					relativeRightWingPosition = thisTransform.position - forceWingRight.position;
					
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceTailLeft.position) * 0.1f
						+ -thisTransform.up*5*-accelX * wingFriction, forceTailLeft.position);

					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceTailRight.position) * 0.1f
						+ -thisTransform.up*5*-accelX * wingFriction, forceTailRight.position);
					
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceNoseLeft.position) * 0.1f, forceNoseLeft.position);
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceNoseRight.position) * 0.1f, forceNoseRight.position);
					
					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceWingLeft.position) * 0.25f
						+ thisTransform.up*2*-accelY * wingFriction
						- (thisTransform.forward * relativeLeftWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingLeft.position);

					thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceWingRight.position) * 0.25f
						+ thisTransform.up*2*accelY * wingFriction
						- (thisTransform.forward * relativeRightWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingRight.position);	
	
					// Within 1.5 units of ground: a pitch from 340 up to 356 is held at 356, and
					// any pitch above 0 and below 340 resets pitch and roll to 0; e.g. 350 becomes
					// 356 and 10 becomes 0.
					if (Physics.Raycast(transform.position, -Vector3.up, out landed.goundHit, 1.5f)) {
					
						if (transform.localEulerAngles.x > 0 && transform.localEulerAngles.x < 340) {
							Vector3 angles = transform.localEulerAngles;
							angles.x = 0;
							angles.z = 0;
							transform.localEulerAngles = angles;
						} else if (transform.localEulerAngles.x >= 340 && transform.localEulerAngles.x < 356) {
							Vector3 angles = transform.localEulerAngles;
							angles.x = 356;
							transform.localEulerAngles = angles;
						}
					
					}
					
					speed.idle = false;
					
				} else if (speed.mph < speed.takeOffSpeed && speed.current > 0) {
					
					// Taxiing below takeoff speed: X and Z rotation are frozen and turning is done
					// by rotating the transform directly.
					rigidbody.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
					
					steering.isTurning = false;
					
					if (speed.mph > 1 && speed.idle == false && landed.steering != 0) {
	
						// front is the negated tilt; radius = 3 / sin(90° - front × 30°), so front
						// 0 gives 3 and front 0.5 gives 3 / sin 75° ≈ 3.1.
						float front = accel.y * -1;
						
						float radius = 3 / Mathf.Sin((90 - (front * 30)) * Mathf.Deg2Rad);
						
						var angularVelocity = EvaluateSpeedToTurn(rigidbody.velocity.magnitude);
						
						// Forward local speed over radius, clamped to a tenth of the
						// speed-dependent turn rate from EvaluateSpeedToTurn.
						var targetRotationSpeed = transform.InverseTransformDirection(rigidbody.velocity).z / radius;
						
						var rotationSpeed = Mathf.Clamp (targetRotationSpeed, -angularVelocity/10, angularVelocity/10);
						
						// Rotates about the wheel centre by the clamped rate, scaled by front/5.5
						// so the tilt sets the direction, and adds half thrust.
						if (front < 0) {
							
							transform.RotateAround(steering.centerOfWheels.position, transform.up, rotationSpeed * Mathf.Rad2Deg * Time.fixedDeltaTime * front / 5.5f);
							
							thisRigidbody.AddForceAtPosition(thisTransform.forward * (speed.current / 2), forceThrust.position);
						} else {
							
							transform.RotateAround(steering.centerOfWheels.position, transform.up, rotationSpeed * Mathf.Rad2Deg * Time.fixedDeltaTime * front / 5.5f );
							
							thisRigidbody.AddForceAtPosition(thisTransform.forward * (speed.current / 2), forceThrust.position);
						}
						
						// A steering value beyond ±0.05 marks the plane as turning, which skips
						// the full thrust below, and sets speed.current to the displayed speed
						// plus 500.
						if (landed.steering < -0.05f || landed.steering > 0.05f) {
						
							steering.isTurning = true;
							
							speed.current = speed.uiCurrent + 500;
							
						}
					}

					// localEulerAngles reports 0–360, so this runs whenever the angle is above
					// 0.1; MoveTowardsAngle takes the short way, so 350 rises toward 360 at 45°
					// per second.
					if (transform.localEulerAngles.z < -0.1f || transform.localEulerAngles.z > 0.1f) {
						
						landed.zAngle = Mathf.MoveTowardsAngle(transform.localEulerAngles.z, 0, Time.deltaTime * 45);
						
						Vector3 angles = transform.localEulerAngles;
						angles.z = landed.zAngle;
						transform.localEulerAngles = angles;
										
					}
					
					if (transform.localEulerAngles.x < -0.1f || transform.localEulerAngles.x > 0.1f) {

						landed.xAngle = Mathf.MoveTowardsAngle(transform.localEulerAngles.x, 0, Time.deltaTime * 45);
						
						Vector3 angles = transform.localEulerAngles;
						angles.x = landed.xAngle;
						transform.localEulerAngles = angles;

					}
					
					if (!steering.isTurning) thisRigidbody.AddForceAtPosition(thisTransform.forward * speed.current, forceThrust.position);

					speed.idle = false;
					
				} else if (speed.current == 0 && speed.uiCurrent == 0) {
					
					// Stopped: inputs are zeroed, velocity and spin bleed off at 10 units per
					// second, and the body turns back upright to its rounded yaw by up to 5° per
					// step.
					rigidbody.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
					landed.steering = 0;
					accelX = 0;
					accelY = 0;
					
					rigidbody.velocity = Vector3.MoveTowards(rigidbody.velocity, Vector3.zero, Time.fixedDeltaTime * 10);
					rigidbody.angularVelocity = Vector3.MoveTowards(rigidbody.angularVelocity, Vector3.zero, Time.fixedDeltaTime * 10);
					
					cacheY = transform.localEulerAngles.y;

					if (transform.localEulerAngles.z < -0.1f || transform.localEulerAngles.z > 0.1f || transform.localEulerAngles.x < -0.1f || transform.localEulerAngles.x > 0.1f) {
						
						var quat = Quaternion.Euler(new Vector3 (0, Mathf.Round(cacheY), 0 ));
						transform.rotation = Quaternion.RotateTowards(transform.rotation, quat, 5f);
						
					}
						
					// idle makes Update drain the displayed speed toward 0.
					speed.idle = true;

				}
				
				// Ground stall detection never moves the plane down.
				if (stallDetection.activated) DetectStalling(false);
				
			} //end of else 'isLanded' 

			// Forward speed taken as the z part of velocity in the nose frame, 10% of it and made
			// positive, at least 2: 50 gives 5, 10 gives 2. Update's front ray uses it as its
			// length.
			landing.frontCollisionDistance = (Quaternion.FromToRotation(transform.forward, Vector3.forward) * rigidbody.velocity).z;
			landing.frontCollisionDistance = landing.frontCollisionDistance * 0.1f;
			if (landing.frontCollisionDistance < 0)  landing.frontCollisionDistance = landing.frontCollisionDistance * -1;
			if (landing.frontCollisionDistance < 2)  landing.frontCollisionDistance = 2;
			
		} //enable physics check
		
		}
	}

	/// <summary>
	/// Above half of topSpeed the minimum rate is used; below it the rate rises linearly to
	/// maximumTurn at standstill: top 40, min 1, max 5 at speed 10 gives factor 0.5 and 3.
	/// </summary>
	virtual public float EvaluateSpeedToTurn(float speed) {
		float returnValue;
		if (speed > steering.topSpeed / 2) {
			returnValue = steering.minimumTurn;
		} else {
			float speedFactor = 1 - (speed / (steering.topSpeed/2));
			returnValue = steering.minimumTurn + (speedFactor * (steering.maximumTurn - steering.minimumTurn));
		}
		
		return returnValue;
	}
		
	/// <summary>
	/// Classifies one ray hit; the first matching branch wins. Car meshes are handled only for
	/// non-bottom hits, barriers get "Wrap", water crashes planes that cannot land on it, other
	/// non-bottom hits crash, and bottom hits can land, bounce or crash.
	/// </summary>
	virtual public void handleRaycasts (RaycastHit theHit, bool fromBottom, string place) {
			
		if (theHit.transform.tag == "CarMesh") {
				
			if (fromBottom  == false) {
				
				Debug.Log("Hit Car Mesh!");
				
				// A bottom hit on a car mesh matches this branch too and does nothing.
				Destruction.Car(theHit.transform);
				
				CarPhysics.Setup(theHit, thisTransform.forward);

			}
			
		} else if (theHit.transform.tag == "Barrier") {
			
			Debug.Log("Wrap!");
			
			theHit.transform.SendMessage("Wrap");
			
		} else if (theHit.transform.tag == "Water" && landing.landOnWater == false) {
			
			Debug.Log("Hit Water!");
			
			explode(place, true);
			
		} else if ((!fromBottom && !landing.landOnWater) || (!fromBottom && landing.landOnWater && theHit.transform.tag != "Water" && theHit.transform.tag != "WaterTop")) {
			
			explode(place, false);
			
		} else if (landing.okToLand && speed.mph <= speed.takeOffSpeed && Physics.Raycast(thisTransform.position + new Vector3(0,5,0), -Vector3.up, out landed.goundHit, landed.planeHeight + 0.5f, layerMask)) {
			
			landed.groundDistance = landed.goundHit.distance;			
			
			if ((gearsAndFlaps.gearSetup.active && gearsAndFlaps.gear == false && landing.landOnWater == false) || (gearsAndFlaps.gearSetup.active && gearsAndFlaps.gear == false && landing.landOnWater == true && theHit.transform.tag != "Water" && theHit.transform.tag != "WaterTop")) {

				print("ITS HERE " + 3);
				explode("landed with no wheels!", false);
				
			} else {

				if (gameMode != GameMode.Landed) {
					print("switch gameMode to landed!");
					gameMode = GameMode.Landed;
					
					// ConvertThrottleSettings is called on each mode switch, here and when Update
					// switches to Flying.
					ConvertThrottleSettings();
				}
	
				// Starts the quarter-second floor-contact timer only when the takeoff block has
				// expired.
				if (landing.blockFloorCollide <= 0) {
					
					landing.collidingWithFloor = 0.25f;
					
				}
			
			}
			
		} else if (speed.mph >= speed.takeOffSpeed && Physics.Raycast(thisTransform.position + new Vector3(0,5,0), -Vector3.up, out landed.goundHit, landed.planeHeight + 0.5f, layerMask)) {
			
			if ((gearsAndFlaps.gearSetup.active && gearsAndFlaps.gear == false && landing.landOnWater == false) || (gearsAndFlaps.gearSetup.active && gearsAndFlaps.gear == false && landing.landOnWater == true && theHit.transform.tag != "Water" && theHit.transform.tag != "WaterTop")) {
			
				print("ITS HERE " + 4);
				explode("landed with no wheels!", false);
				
			} else {
				
				landed.groundDistance = landed.goundHit.distance;
				
				if (landed.groundDistance < landed.planeHeight) {
					Vector3 position = transform.position;
					// Same lift as in Update's Landed branch but with a factor of 4 instead of 5.
					position.y = Mathf.Lerp(transform.position.y, transform.position.y + (landed.planeHeight - landed.groundDistance), Time.deltaTime * landed.planeHeight *  4);
					transform.position = position;
					
					if (landing.blockFloorCollide <= 0) {
						landing.collidingWithFloor = 0.25f;
						
						// Bounce runs only when the contact timer may start, so it is not repeated
						// during the takeoff block.
						Bounce(theHit.transform.tag);
					}
				}
				
			}
				
		} else {
			
			Debug.Log("Crash!");
			
			explode(place, false);
			
		}
	}
	
	virtual public void explode (){
	
		// "Remote" matches no directional prefab, so the generic explosion is used.
		explode("Remote",false);
				
	}
	
	virtual public void explode (string place, bool hitWater) {
	
		// The exploded flag makes later calls, such as several rays hitting in one frame, do
		// nothing.
		if (!prefabs.exploded) {
			
			if (hitWater == false) {
			
				// front, back, left and right pick a directional prefab when one is set; bottom,
				// top, the no-wheels reason and any other place use the generic explosion, and
				// water hits use the splash.
				if (place == "front" && prefabs.explosianFront != null) prefabs.loaded = (GameObject)Instantiate(prefabs.explosianFront, thisTransform.position, thisTransform.rotation);
				else if (place == "back" && prefabs.explosianBack != null) prefabs.loaded = (GameObject)Instantiate(prefabs.explosianBack, thisTransform.position, thisTransform.rotation);
				else if (place == "left" && prefabs.explosianLeft != null) prefabs.loaded = (GameObject)Instantiate(prefabs.explosianLeft, thisTransform.position, thisTransform.rotation);
				else if (place == "right" && prefabs.explosianRight != null) prefabs.loaded = (GameObject)Instantiate(prefabs.explosianRight, thisTransform.position, thisTransform.rotation);
				else prefabs.loaded = (GameObject)Instantiate(prefabs.explosion, thisTransform.position, thisTransform.rotation);
				
			} else prefabs.loaded = (GameObject)Instantiate(prefabs.splash, thisTransform.position, thisTransform.rotation);
			
			PlanePhysicsExplode physicsExplode; 
			
			if (prefabs.loaded != null && prefabs.loaded.GetComponent(typeof(PlanePhysicsExplode)) != null) {
				
				physicsExplode = (PlanePhysicsExplode)prefabs.loaded.GetComponent(typeof(PlanePhysicsExplode));
				// The spawned effect inherits the plane's velocity when it has a
				// PlanePhysicsExplode component.
				physicsExplode.velocity = rigidbody.velocity;
				
			}
			
			prefabs.exploded = true;
			
			if (prefabs.loaded != null) {
		
				if (prefabs.invertForward) prefabs.loaded.transform.forward = prefabs.loaded.transform.forward * -1;
				
			}
			
			// Tears down the cockpit, tells the GUI, camera and shadow about the crash, then
			// destroys the plane.
			if (Cockpit.comp != null) Destroy(Cockpit.comp.gameObject);
			
			ui.gameObjectGUI.SendMessage("crash");
			
			CameraController.Crash();
			
			PlaneShadow.hide = true;
			
			Debug.Log("Crashed! Because: " + place + "  -  GameMode: " + gameMode.ToString() );
			
			DestroyThis();
			
		} 
	  
	}
	
	virtual public void DestroyThis () {
		
		Destroy (gameObject);
		
	}

	/// <summary>
	/// Stores the current remapped tilt as neutral; offsetYaw is computed the same way but only
	/// logged.
	/// </summary>
	virtual public void setCalibration() {
			
		accel = Input.acceleration;
		var tmp = accel.x;
		accel.x = accel.y;
		accel.y = -tmp;
		
		// The sign of z chooses between two atan2 forms; FixedUpdate and FlyingOnFloor use the
		// same choice.
		calibrationZ = accel.z;

		if (calibrationZ > 0) {
	
			offsetPitch = -Mathf.Atan2(accel.x, accel.z) * 180 / Mathf.PI;
			offsetYaw = -Mathf.Atan2(accel.y, accel.z) * 180 / Mathf.PI;
			
		} else {

			offsetPitch = Mathf.Atan2(accel.x, -accel.z) * 180 / Mathf.PI;
			offsetYaw = Mathf.Atan2(accel.y, -accel.z) * 180 / Mathf.PI;
			
		}

		Debug.Log("SetCalibration Pitch: " + offsetPitch + " yaw: " + offsetYaw + " accel " + accel);
		
	}

	/// <summary>
	/// Returns 180 - angle with no wrapping into a range; 30 becomes 150, and in a difference of
	/// two wrapped angles the 180s cancel.
	/// </summary>
	virtual public float wrapAngle (float angleToWrap) {
		angleToWrap = (180 - angleToWrap);
		return angleToWrap;		
	}
	
	virtual public void SetupGUIMatrix () {
		
        // Scales 960x640 to the screen: 1920x1280 gives 2 on both axes, so all GUI rects below
        // stretch with it.
        scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		
		svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
	}
	
	virtual public void EndGUIMatrix () {
		GUI.matrix = svMat;
		// Resets GUI.color because OnGUI changes it for faded controls and status text.
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// Unity calls this several times per frame for different events, so timers here advance only
	/// on Repaint to tick once per frame.
	/// </summary>
	virtual public void OnGUI()
	{
		
		ui.comp.uiOpacity = ui.alpha;
		
		SetupGUIMatrix ();
		
		if (ui.calibrationUI == true) {
			
			GUI.skin = ui.calibrationSkin;
			
			Color calibrationColor = GUI.color;
			calibrationColor.a = 0.8f;			
			GUI.color = calibrationColor;
		
			// A 961x641 tinted box covers the whole virtual screen behind the dialog.
			GUI.Box (new Rect (0, 0, 961, 641), "", ui.calibrationSkin.customStyles[0]);
			
			calibrationColor = GUI.color;
			calibrationColor.a = 1;			
			GUI.color = calibrationColor;
			
			GUI.BeginGroup (new Rect (280, 205, 400, 230));
			
			GUI.Box (new Rect (0, 0, 400, 230), "");
			GUI.Label (new Rect (10, 10, 380, 40), "Calibration");
			GUI.Label (new Rect (10, 60, 380, 100), "Please place the device in a comfortable playing position and tap continue to calibrate the aircraft elevators.", ui.calibrationSkin.customStyles[1]);
			
			
			if (GUI.Button (new Rect (122, 160, 150, 50), "Continue")) {
				ui.calibrationUI = false;
				// Continue stores the new neutral tilt, then notifies this object and its children
				// through "UpdateCalibrations".
				setCalibration();
				BroadcastMessage("UpdateCalibrations", SendMessageOptions.DontRequireReceiver);
				Debug.Log("Broadcasting Calibration update");
			}		
			
			GUI.EndGroup();
			
		} else if (DialogUI.ended) {
			
			if (Input.touchCount == 1 || Input.GetMouseButtonDown(0)) {
			
				// A touch or click restarts the show-UI timer unless a camera change is under way.
				if (ui.changingCamera == 0) ui.touchTimer = ui.showUIForXsecs;
				
			}
			
			// Fade cycle: alpha rises at 1 per second to 1, then the timer counts down, then alpha
			// falls at 1 per second.
			if (Event.current.type == EventType.Repaint) {
				if (ui.touchTimer > 0 && ui.alpha < 1) ui.alpha = ui.alpha + Time.deltaTime / 1;
			
				if (ui.touchTimer > 0 && ui.alpha >= 1) ui.touchTimer = ui.touchTimer - Time.deltaTime;
			
				if (ui.touchTimer <= 0 && ui.alpha > 0) ui.alpha = ui.alpha - Time.deltaTime / 1;
			
				if (ui.buttonBlock > 0) ui.buttonBlock = ui.buttonBlock - Time.deltaTime; else ui.buttonBlock = 0;
		
				if (ui.camStatus > 0) ui.camStatus = ui.camStatus - Time.deltaTime; else ui.camStatus = 0;
			}
			
			Rect throttleRect = new Rect();
			throttleRect.width = 64;
			// Slider rect sits against the right edge: spacer 10 gives x = 960 - (40 + 64) = 856
			// and, with height 400 centred on 320, y = 120.
			throttleRect.x = 960 - ((ui.comp.spacer*4) + throttleRect.width);
			throttleRect.height = 400;
			throttleRect.y = (320 - (throttleRect.height / 2 ));
			
			if (ui.alpha >= 0.01f && !(ui.showMap) && !(PauseMenu.comp != null && PauseMenu.comp.showUI == true)) {
			
				GUI.skin = ui.customSkin;
				
				Color customButton = GUI.color;
				customButton.a = 1.0f * ui.alpha;
				GUI.color = customButton;

				customButton = GUI.color;
				customButton.a = 0.7f * ui.alpha;
				GUI.color = customButton;
			
				customButton = GUI.color;
				customButton.a = 1.0f;
				GUI.color = customButton;
				
				Color textColor = GUI.contentColor;
				textColor.a = ui.alpha;
				GUI.contentColor = textColor;
				
				customButton = GUI.color;
				customButton.a = 0.8f * ui.alpha;
				GUI.color = customButton;

				if (ui.alpha < 0.5f) {
				
					// Top value is the maximum and bottom the minimum, so dragging up raises
					// throttle.
					ui.vSliderValue = GUI.VerticalSlider(throttleRect, ui.vSliderValue, ui.maxVSlider, ui.minVSlider);
				} else {
					
					ui.vSliderValue = GUI.VerticalSlider(throttleRect, ui.vSliderValue, ui.maxVSlider, ui.minVSlider);
					
				}
				
				// Percentage of the current maximum: max 800 with value 200 gives 25; Update
				// multiplies it back when the maximum moves.
				ui.vSliderPercentage = (100 / ui.maxVSlider) * ui.vSliderValue ;
				
				customButton = GUI.color;
				customButton.a = 1.0f * ui.alpha;
				GUI.color = customButton;
				
				// Buttons draw whenever the panel is shown but act only at alpha 0.5 or above and
				// with no button block; the camera button also shows the camera name for 3
				// seconds.
				if (GUI.Button ((ui.comp.cam.rect), "") && ui.alpha >= 0.5f && ui.buttonBlock == 0) {
					Time.timeScale = speed.timeScale;
					ui.buttonBlock = 0.5f;
					
					CameraController.changeMode = 1;
					ui.camStatus = 3;
				
					print("Change Camera View!");
					
					ui.comp.cam.rollover = 0.25f;
				}
				
				if (GUI.Button ((ui.comp.map.rect), "") && ui.alpha >= 0.5f && ui.buttonBlock == 0) {
					
					print("Show Map!");
					
					// Opening the map hides the control panel and the speed text.
					ui.alpha = 0;
					ui.comp.uiOpacity = 0;
					
					ui.showMap = true;
				
					ui.comp.map.rollover = 0.25f;
				}
				
				if (GUI.Button ((ui.comp.graphics.rect), "") && ui.alpha >= 0.5f && ui.buttonBlock == 0) {
					
					print("Show Graphics!");
					
					ui.comp.uiOpacity = 0;
					
					ui.showGraphics = true;
					
					PauseMenu.comp.showUI = true;
					
					if (audio) audio.Pause();
					
				}
				
				if (GUI.Button ((ui.comp.brakes.rect), "") && ui.alpha >= 0.5f && ui.buttonBlock == 0) {
					
					ui.comp.brakes.rollover = 0.25f;
					
					// The toggle is what matters; Update replaces this 0.15 with 0.2 or 0 from the
					// toggle on the next frame.
					speed.brake = 0.15f;
		
					if (ui.comp.brakes.toggled) {
					
						ui.comp.brakes.toggled = false;
						Debug.Log("Break Toggled: False!");
						
					} else {
						
						ui.comp.brakes.toggled = true;
						Debug.Log("Break Toggled: True!");
						
					}
					
				}
				
				// Gear toggles only while flying, then the button is blocked for 2 seconds and
				// plays the gear sound if set.
				if (GUI.Button ((ui.comp.gear.rect), "") && ui.alpha >= 0.5f && ui.buttonBlock == 0 && gearsAndFlaps.gearButtonBlock == 0 && !ui.comp.gear.disabled) {
					
					print("Toggled Landing Gear!");
					
					gearsAndFlaps.gearButtonBlock = 2;
					ui.buttonBlock = 0.5f;
					
					if (gearsAndFlaps.gear == true) {
						if (gameMode == GameMode.Flying) {
							
							gearsAndFlaps.gear = false;
							ui.comp.gear.toggled = false;
							
							if (gearsAndFlaps.gearSetup.audio != null) {
								gearsAndFlaps.gearSetup.audio.Stop();
								gearsAndFlaps.gearSetup.audio.Play();
							}
						}
					} else if (gameMode == GameMode.Flying) {
						gearsAndFlaps.gear = true;
						ui.comp.gear.toggled = true;
						
						if (gearsAndFlaps.gearSetup.audio != null) {
							gearsAndFlaps.gearSetup.audio.Stop();
							gearsAndFlaps.gearSetup.audio.Play();
						}
					}
					
				}
					
			}
			
		}
				
		if (!ui.showMap) {
			
			GUI.skin = ui.speedSkin;

			Color textColor = GUI.contentColor;
			textColor.a = 1;
			GUI.contentColor = textColor;
				
			textColor = GUI.color;
			textColor.a = 1;
			GUI.color = textColor;
			
			// Status line priority: paused, then camera name, then speed with either altitude or
			// the red stall warning.
			if (Time.timeScale == 0 && !ui.showMap) ui.comp.uiString = "Game Paused! ";
			else if (ui.camStatus > 0) {
				ui.comp.uiStringColor = GUI.color = Color.yellow;
				ui.comp.uiString = ui.cam.cameraMode.ToString() + " Camera";
			} else {
				
				// Altitude converts y to feet at 3.281 per unit plus altitudeOffset: y = 100 gives
				// 328 plus the offset.
				uiString = "Speed: " + Mathf.Round(speed.uiCurrent*speed.uiMultiplier) + " mph\n"
					+ "Altitude: " + (Mathf.Round(transform.position.y * 3.281f) + ui.altitudeOffset) + " feet";
				
				if (gravity.stallUI > 0) {
					
					ui.comp.uiStringColor = GUI.color = new Color (1, 0.3f, 0.3f);
					
					ui.comp.uiString = "Speed: " + Mathf.Round(speed.uiCurrent*speed.uiMultiplier) + " mph";
					
					ui.comp.uiString = ui.comp.uiString + "\n S T A L L   W A R N I N G";
					
				} else {
				
					ui.comp.uiStringColor = GUI.color = Color.white;
					ui.comp.uiString = uiString;
	
				}
			}
		}
		
		EndGUIMatrix();
	}
	
	/// <summary>
	/// Builds stallValue while slow and not diving, marks a stall at stallPeak and recovers above
	/// 600 × multiplier. Called from FixedUpdate, where Time.deltaTime returns the fixed step.
	/// </summary>
	virtual public void DetectStalling (bool ApplyDrop) {
		
		if (stallDetection.stalled == false) {
			
			stallDetection.steepValue = Vector3.Dot(transform.forward,stallDetection.steepAngleHelper.forward);
			
			// Facing steep means the dot with steepAngleHelper lies inside the ±threshold band
			// clamped in Start.
			if (stallDetection.steepValue > stallDetection.steepThreshhold * -1 && stallDetection.steepValue < stallDetection.steepThreshhold) stallDetection.isFacingSteepAngle = true; else stallDetection.isFacingSteepAngle = false;
			
			if (Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) > 0) stallDetection.diving = true; else stallDetection.diving = false;
			
			// Build-up applies at or below 600 × multiplier, or up to 1200 × multiplier when also
			// facing steep, and never while diving.
			if ((speed.current <= (600 * speed.multiplier) && stallDetection.diving == false) || (speed.current <= (1200 * speed.multiplier) && stallDetection.isFacingSteepAngle == true && stallDetection.diving == false)) {
				
				stallDetection.speedOffset = 1 - (speed.current / 1500) * speed.multiplier;

				newAngleOffset = 0;
				
				if (stallDetection.steepValue < 0) newAngleOffset = stallDetection.steepValue * -1;

				stallDetection.angleOffset = (0.5f - newAngleOffset) * 2;
				
				// Example at multiplier 1, speed 300 and steepValue -0.2: speedOffset 1 - 0.2 =
				// 0.8, angleOffset (0.5 - 0.2) × 2 = 0.6, so stallValue grows by 1.4 ×
				// stallPressure per second.
				stallDetection.stallValue = stallDetection.stallValue + ((stallDetection.speedOffset + stallDetection.angleOffset) * Time.deltaTime * stallDetection.stallPressure);
				
			} else {
				
				// Outside the slow band the value drains at 1 per second down to 0.
				if (stallDetection.stallValue > 0) stallDetection.stallValue = stallDetection.stallValue - Time.deltaTime; else stallDetection.stallValue = 0;

			}

			if (stallDetection.stallValue >= stallDetection.stallPeak) stallDetection.stalled = true;
			
		}
		
		if (stallDetection.stalled == true) {

			stallDetection.lerpDrop = Mathf.Lerp (stallDetection.lerpDrop, stallDetection.altitudeDrop, Time.fixedDeltaTime * stallDetection.lerpDropSpeed);

			if (ApplyDrop) {
				
				Vector3 position = transform.position;
				
				// While stalled and applying drop, the transform is moved down by altitudeDrop
				// units per second directly, outside the force model.
				position.y = transform.position.y - stallDetection.altitudeDrop * Time.fixedDeltaTime;
			
				transform.position = position;
				
			}
			
			// Recovery only above 600 × multiplier: stallValue drains at stallRecovery per second,
			// and the stall clears once it reaches 0.
			if (speed.current > (600 * speed.multiplier)) {

				if (stallDetection.stallValue > 0) 
					stallDetection.stallValue = stallDetection.stallValue - Time.deltaTime * stallDetection.stallRecovery;
				
				else {
					stallDetection.stallValue = 0;
					stallDetection.stalled = false;
				}
				
			}
			
		} else {
		
			stallDetection.lerpDrop = Mathf.Lerp (stallDetection.lerpDrop, 0, Time.fixedDeltaTime * stallDetection.lerpDropSpeed);
		
		}
		
	}
	
	virtual public void ResetLandedMode () {
	
		landed.speed = 0;
		landed.builtUpSpeed = 0;
		
	}
	
	/// <summary>
	/// Sets climb or dive from the dot with lowAngleHelper (0 counts as diving), scales the speed
	/// multiplier by pitch and applies drop and stall forces.
	/// </summary>
	virtual public void ApplyGravityConditions () {
		
		gravity.planeAngle = Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward);
		
		if (Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) < 0) {
			
			gravity.isClimbing = true;
			gravity.isDiving = false;
			
		} else {
			
			gravity.isClimbing = false;
			gravity.isDiving = true;

		}
		
		if (gravity.isClimbing) {
			
			// Both branches give |dot| × accelerationIntensity, which Update uses as a dive easing
			// rate.
			gravity.pitchAcceleration = Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) * -1f * gravity.accelerationIntensity ;
			
		} else {
			
			gravity.pitchAcceleration = Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) * 1f * gravity.accelerationIntensity;

		}
		
		newSpeedMultiplyer = gravity.originalMultiplyer;
        newAcceleration = gravity.originalAcceleration;
		offsetMultiplier = gravity.realOriginalMultiplyer - 1;
		
		// Equals the base multiplier minus the current flap and gear penalties.
		gravity.originalMultiplyer = 1 + offsetMultiplier - flapOffset - gearOffset;
		
		if (gravity.applyGravityTweaks == true) {
		
			if (gameMode == GameMode.Landed || landing.collidingWithFloor > 0) {
				
				// On the ground or touching the floor the multiplier eases back toward its
				// configured value, twice as fast while slowing.
				if (speed.slowingDown) newSpeedMultiplyer = Mathf.Lerp(speed.multiplier, gravity.realOriginalMultiplyer, Time.fixedDeltaTime); else newSpeedMultiplyer = Mathf.Lerp(speed.multiplier, gravity.realOriginalMultiplyer, Time.fixedDeltaTime / 2);
				
			} else if (gravity.isClimbing == true) {
				
				// Climbing lowers the multiplier: base 2, climbPercentage 20, dot -0.5 and
				// intensity 1 give 2 - 0.02 × 20 × 0.5 = 1.8.
				newSpeedMultiplyer = gravity.originalMultiplyer - (((gravity.originalMultiplyer/100) * 1f) * (gravity.climbPercentage * 1f)) * Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) * gravity.multiplyerIntensity * -1f;
			
			} else if (gravity.isDiving == true) {
			
				// Diving raises it by the same form with divePercentage and an extra diveChanger
				// factor.
				newSpeedMultiplyer = gravity.originalMultiplyer + ((gravity.originalMultiplyer/100) * 1f) * (gravity.divePercentage * 1f)  * Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward) * gravity.multiplyerIntensity * 1f * gravity.diveChanger;
				
			}
				
			speed.multiplier = newSpeedMultiplyer;
			
		}
		
		if (gravity.cfBalance > speed.takeOffSpeed) gravity.cfBalance = speed.takeOffSpeed;
		
		if (gravity.constantForce > 0) {
			// Sets diveHelper's world pitch to 45 whenever the plane's own world pitch differs
			// from 45.
			if (transform.eulerAngles.x != 45) {
				Vector3 diveAngles = stallDetection.diveHelper.eulerAngles;
				diveAngles.x = 45;
				stallDetection.diveHelper.eulerAngles =	diveAngles;
			}

			// With a positive cfIntensity, constantForce exceeds invertedForce only while
			// uiCurrent is below 750, so the downward push at the drop point acts only below that
			// speed.
			if (gravity.constantForce > gravity.invertedForce) thisRigidbody.AddForceAtPosition(transform.up * -1 * (gravity.constantForce * gravity.dropIntensity * (Time.fixedDeltaTime * 1)), forceDrop.position, ForceMode.Force);
			
		}
		
		if (gravity.stall) {
			if (gravity.planeAngle > -1 && gravity.planeAngle < -0.2f) {

				// While stalled at a climbing angle, a nose-down impulse of dropIntensity/2500 is
				// added each physics step.
				thisRigidbody.AddForceAtPosition(-forceNoseDown.up * (gravity.dropIntensity/2500), forceNoseDown.position, ForceMode.Impulse);
				
			} else gravity.stall = false;
			
			// The stall clears above stall speed or once planeAngle rises above -0.5.
			if (speed.mph > speed.stallSpeed + speed.stallOffset || gravity.planeAngle > -0.5f) gravity.stall = false;
			
		}
	
	}
	
	virtual public void GravityUpdateLoop () {

		// throttleRatio follows slider/1000 at 0.5 per second.
		gravity.throttleRatio = Mathf.MoveTowards(gravity.throttleRatio, ui.vSliderValue / 1000, Time.deltaTime * 0.5f);
		
		// Splits cfIntensity by displayed speed over 1500: uiCurrent 300 gives 0.8 × intensity as
		// constantForce and 0.2 × intensity as invertedForce.
		gravity.constantForce = (1 - speed.uiCurrent/ 1500) * gravity.cfIntensity;
		gravity.invertedForce = speed.uiCurrent/ 1500 * gravity.cfIntensity;
		
		constantForceWM = 1 - speed.uiCurrent/ 1500;
		invertedForceWM = speed.uiCurrent/ 1500;
		
		if (gravity.constantForce > gravity.invertedForce) gravity.accelMod = (0 + constantForceWM - invertedForceWM) * 3; else gravity.accelMod = (0 + constantForceWM - invertedForceWM) * 3;
		gravity.accelMod = 0;

	}
	
	virtual public float MphToCurrent(float mph) {
		// Inverse of the mph formula: uiMultiplier 0.5 turns 100 mph into 200.
		return mph * (1f / speed.uiMultiplier);
	}
	
	virtual public void HandleCockpit () {
	
		if (ui.cockpit != null) {
		
			// Pushes rounded speed, altitude in feet, heading and attitude to the cockpit
			// instruments when one was found in Awake.
			ui.cockpit.speed.current = Mathf.Round(speed.uiCurrent*speed.uiMultiplier);
			ui.cockpit.altitude.current = Mathf.Round(transform.position.y * 3.281f) + ui.altitudeOffset;
			ui.cockpit.compass.current = transform.localEulerAngles.y * -1;
			
			ui.cockpit.horizon.wingRot = transform.localEulerAngles.z;
			ui.cockpit.horizon.pitch = Vector3.Dot(transform.forward,stallDetection.lowAngleHelper.forward);
			
		}
		
	}
	
	virtual public void ConvertThrottleSettings () {
		
	}
	
	virtual public void Bounce (string tag) {
		
		// Impulse along the nose-up point's up axis at the centre, sized by bouncing.currentForce
		// from Update.
		thisRigidbody.AddForceAtPosition(forceNoseUp.up * bouncing.currentForce, transform.position, ForceMode.Impulse);
		
		// Tire smoke spawns only when the bounce sound is not already playing, so repeated
		// contacts during one bounce add no extra smoke.
		if (bouncing.audio != null && !(bouncing.audio.isPlaying) && prefabs.tireSmoke != null) {
		
			foreach (Transform trans in prefabs.tireLocations)  if (trans != null) Instantiate(prefabs.tireSmoke, trans.position, trans.rotation);
			
		}
	
		if (tag != "Water" && tag != "WaterTop" && bouncing.audio != null && bouncing.clips != null && bouncing.clips.Length > 0) {
			// Random.Range with ints excludes the upper bound, so any clip index is valid; water
			// contacts play no clip.
			var soundNumber = Random.Range(0,bouncing.clips.Length);
			
			if (bouncing.clips[soundNumber] != null) {
				bouncing.audio.clip = bouncing.clips[soundNumber];
				
				bouncing.audio.pitch = Random.Range(0.8f,1);
				
				bouncing.audio.Play();
			}
			
		}
		
	}
	
	virtual public void PitchOverrides () {
	
		if (pitchOverrider.apply) {
			
			// Below takeoff speed the full maxReduction applies; above takeoff + pitchLimitation
			// there is none; between, it falls linearly from 100 and is capped at maxReduction:
			// takeoff 100, limitation 50, max 80 at 120 mph gives 100 - 2 × 20 = 60.
			if (speed.mph < speed.takeOffSpeed) pitchOverrider.currentReduction = pitchOverrider.maxReduction; else if (speed.mph < (speed.takeOffSpeed + speed.pitchLimitation)) {
				
				pitchOverrider.currentReduction = 100 - ((100f/speed.pitchLimitation) * (speed.mph - speed.takeOffSpeed));
				
				if (pitchOverrider.currentReduction > pitchOverrider.maxReduction) pitchOverrider.currentReduction = pitchOverrider.maxReduction;
				
			} else pitchOverrider.currentReduction = 0;
			
		}
	}
	
	virtual public float ApplyPitchReduction (float pitch) {
		
		// Keeps (100 - reduction)% of the pitch: a reduction of 60 leaves 40%, so 0.05 becomes
		// 0.02.
		pitch = (pitch / 100) * (100 - pitchOverrider.currentReduction);
		
		return pitch;
		
	}
	
	/// <summary>
	/// Flight with floor contact: thrust only above stall speed, pitch and roll forces only while
	/// pullingUp, then the usual stall and gravity updates.
	/// </summary>
	virtual public void FlyingOnFloor () {
		
		rigidbody.constraints = RigidbodyConstraints.None;
				
		if (calibrationZ > 0) {

			myPitch = -Mathf.Atan2(accel.x, accel.z) * 180 / Mathf.PI;

		} else {

			myPitch = Mathf.Atan2(accel.x, -accel.z) * 180 / Mathf.PI;

		}

		if (landed.useTakeOffMinPitch && myPitch < landed.takeOffMinPitch) myPitch = landed.takeOffMinPitch;
		calPitch = (wrapAngle(offsetPitch) - wrapAngle(myPitch)) / 360;
			
		calPitch = ApplyPitchReduction(calPitch);


		if (speed.mph > speed.stallSpeed + speed.stallOffset && gravity.stall == false) {
			
			thisRigidbody.AddForceAtPosition(thisTransform.forward * speed.uiCurrent, forceThrust.position);
			
		}
		
		angleOfIncidence = Vector3.Angle(thisTransform.forward, thisRigidbody.velocity);
		
		wingFriction = 0.1f + Mathf.Abs((Mathf.Sin(angleOfIncidence * Mathf.Deg2Rad)));
		
		accelX = calPitch;
		
		if (Mathf.Abs(accelX) == 0) accelX = 0.0001f;
		
		accelY = accel.y * 1;
		accelY = accelY * speed.turnIntensity;
		
		relativeLeftWingPosition = thisTransform.position - forceWingLeft.position;
		relativeRightWingPosition = thisTransform.position - forceWingRight.position;

		if (landing.pullingUp) {
			
			thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceTailLeft.position) * 0.1f
				+ -thisTransform.up*5*-accelX * wingFriction, forceTailLeft.position);

			thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceTailRight.position) * 0.1f
				+ -thisTransform.up*5*-accelX * wingFriction, forceTailRight.position);

			thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceNoseLeft.position) * 0.1f, forceNoseLeft.position);
			thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceNoseRight.position) * 0.1f, forceNoseRight.position);

			thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceWingLeft.position) * 0.2f
				+ thisTransform.up*2*-accelY * wingFriction
				- (thisTransform.forward * relativeLeftWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingLeft.position, ForceMode.Force);

			thisRigidbody.AddForceAtPosition(thisGravity + -thisRigidbody.GetPointVelocity(forceWingRight.position) * 0.2f
				+ thisTransform.up*2*accelY * wingFriction
				- (thisTransform.forward * relativeRightWingPosition.y * thisRigidbody.velocity.magnitude * 0.0025f), forceWingRight.position, ForceMode.Force);
		
		}
		
		if (stallDetection.activated) DetectStalling(true);

		ApplyGravityConditions();
		
		speed.idle = false;
		
		// Close to the ground and not pulling up, a plane pitched between 0 and 340 is turned
		// toward level at 15 × fixed step per step, keeping only its yaw.
		if (Physics.Raycast(transform.position + new Vector3(0,5,0), -Vector3.up, out landed.goundHit, landed.planeHeight + 0.5f)) {
			
			landed.groundDistance = landed.goundHit.distance;
			
			if (landed.groundDistance < landed.planeHeight) {
				
				if (transform.localEulerAngles.x > 0 && transform.localEulerAngles.x < 340) {
				
					if (!landing.pullingUp) {
						
						var quat = Quaternion.Euler(0, transform.eulerAngles.y, 0);
						transform.rotation = Quaternion.Lerp(transform.rotation, quat, Time.fixedDeltaTime * 15f);
						
					}
					
				}
			
			}
			
		}
		
	}
	
	/// <summary>
	/// Captures the resting pose and derives the raised one by rotating it by raisedAngleSetup and
	/// shifting it by raisedPositionSetup; Start calls this before AngleRaise can run.
	/// </summary>
	virtual public void AngleRaiseSetup () {
		
		if (angleRaise.trans != null) {
		
			angleRaise.defaultAngle = angleRaise.trans.localRotation;
			angleRaise.defaultLocalPosition = angleRaise.trans.localPosition;
			
			angleRaise.raisedAngle = angleRaise.defaultAngle * Quaternion.Euler(angleRaise.raisedAngleSetup);
			angleRaise.raisedLocalPosition = angleRaise.defaultLocalPosition + angleRaise.raisedPositionSetup;
			
		}
		
	}
	
	/// <summary>
	/// At or above speedToRaise the part eases toward the raised pose, otherwise back to rest, with
	/// separate raise and lower rates.
	/// </summary>
	virtual public void AngleRaise () {
		
		if (angleRaise.trans != null) {
		
			if (speed.mph >= angleRaise.speedToRaise) {
			
				angleRaise.trans.localRotation = Quaternion.Lerp(angleRaise.trans.localRotation, angleRaise.raisedAngle, Time.deltaTime * angleRaise.raiseSpeedMultiplier);
				angleRaise.trans.localPosition = Vector3.Lerp(angleRaise.trans.localPosition, angleRaise.raisedLocalPosition, Time.deltaTime * angleRaise.raiseSpeedMultiplier);
				
			} else {
			
				angleRaise.trans.localRotation = Quaternion.Lerp(angleRaise.trans.localRotation, angleRaise.defaultAngle, Time.deltaTime * angleRaise.lowerSpeedMultiplier);
				angleRaise.trans.localPosition = Vector3.Lerp(angleRaise.trans.localPosition, angleRaise.defaultLocalPosition, Time.deltaTime * angleRaise.lowerSpeedMultiplier);
			}
		
		}
	}
	
	virtual public void WaterSFX () {
		
		// Only for water planes with effects set: a downward ray with the water mask decides
		// onWater, and only the "Water" tag counts, not "WaterTop".
		if (landing.landOnWater == true && prefabs.waterSFX.Length > 0) {
			
			if (Physics.Raycast(transform.position, -Vector3.up, out hit, landing.landOnWaterRaycastDistance, waterLayerMask)) {
				
				if (hit.transform.tag == "Water") {
					
					// Effects play while moving faster than 0.1 and stop otherwise.
					if (rigidbody.velocity.magnitude > 0.1f) {
						
						for (var i = 0; i < prefabs.waterSFX.Length; i++) if (prefabs.waterSFX[i] != null) prefabs.waterSFX[i].Play();
						
					} else {
						
						for (var i = 0; i < prefabs.waterSFX.Length; i++) if (prefabs.waterSFX[i] != null) prefabs.waterSFX[i].Stop();
						
					}
					
					water.onWater = true;
					
				} else {
					
					for (var i = 0; i < prefabs.waterSFX.Length; i++) if (prefabs.waterSFX[i] != null) prefabs.waterSFX[i].Stop();
					
					water.onWater = false;
				
				}
			
			} else {
	
				for (var i = 0; i < prefabs.waterSFX.Length; i++) if (prefabs.waterSFX[i] != null) prefabs.waterSFX[i].Stop();
				
				water.onWater = false;
				
			}
			
		}
		
		if (water.onWater == true && water.bobTransform != null) {
			
			// Above 10 mph the extra ride height rises toward addSpeedHeight at 1 unit per second;
			// below 10 mph it sinks back to 0.
			if (water.currentSpeedHeight < water.addSpeedHeight && speed.mph > 10) water.currentSpeedHeight = Mathf.MoveTowards(water.currentSpeedHeight, water.addSpeedHeight, Time.fixedDeltaTime); else if (water.currentSpeedHeight > 0 && speed.mph < 10) water.currentSpeedHeight = Mathf.MoveTowards(water.currentSpeedHeight, 0, Time.fixedDeltaTime);
			
			if (water.reverseBob == false) {
				
				Vector3 position = water.bobTransform.localPosition;
				// Moves down toward 0.26 × bobMultiplier below rest but reverses once past 0.25 ×
				// bobMultiplier, so it turns just before the target.
				position.y = Mathf.MoveTowards(water.bobTransform.localPosition.y, water.originalHeight - 0.26f * water.bobMultiplier + water.currentSpeedHeight, Time.fixedDeltaTime * water.bobSpeed);
				water.bobTransform.localPosition = position;
				
				if (water.bobTransform.localPosition.y <= water.originalHeight - 0.25f * water.bobMultiplier + water.currentSpeedHeight) {
					water.reverseBob = true;
				}
				
			} else {
			
				Vector3 position = water.bobTransform.localPosition;
				// Moves back up to rest plus the speed height, then reverses again.
				position.y = Mathf.MoveTowards(water.bobTransform.localPosition.y, water.originalHeight + water.currentSpeedHeight, Time.fixedDeltaTime * water.bobSpeed);
				water.bobTransform.localPosition	 = position;
				
				if (water.bobTransform.localPosition.y >= water.originalHeight + water.currentSpeedHeight) {
					
					water.reverseBob = false;
				}
				
			}
				
		} else if (water.onWater == false && water.bobTransform != null) {
			
			// Off the water the speed height and direction reset and the part returns to its rest
			// height at 1 unit per second.
			water.currentSpeedHeight = 0;
			water.reverseBob = false;
			
			if (water.bobTransform.localPosition.y != water.originalHeight) {
				Vector3 position = water.bobTransform.localPosition;
				position.y = Mathf.MoveTowards(water.bobTransform.localPosition.y, water.originalHeight, Time.fixedDeltaTime);
				water.bobTransform.localPosition = position;
			}
			
		} 
		
	}

}
