/*
 * Checks the flight scene's plane from calibration to landing. Helpers load the scene, press the
 * calibration box's Continue and set up a flying plane. The tests then drive touches, tilt and
 * frames through the engine, and read the drawn GUI items, the captured log and the controller's
 * fields. Some tests call the controller's methods directly, such as stall detection, pitch
 * reduction, ground turn and raycast handling, so each rule can be checked without flying there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : SceneTest
{
	/// <summary>
	/// Its components are minus the sine and cosine of 30 degrees, which is why calibrating with it
	/// records a pitch of -30.
	/// </summary>
	static readonly Vector3 NoseUp = new Vector3(0, -0.5f, -0.866f);

	static FlightControllerV2 Plane() { return GameObject.Find("AIRPLANE").GetComponent<FlightControllerV2>(); }

	// The status box's text as the last frame drew it.
	static string Status() { return Engine.Drawn.First(i => i.kind == "Label" && i.rect.x == 12).text; }

	/// <summary>
	/// Returns null when no item of that kind starts at that x, so tests can also assert that
	/// something was not drawn.
	/// </summary>
	static GUI.Item Drawn(string kind, float x) { return Engine.Drawn.FirstOrDefault(i => i.kind == kind && i.rect.x == x); }

	// The flight scene after its calibration box's Continue, with the device at rest.
	static FlightControllerV2 Calibrated()
	{
		Scenes.Load("Flight");
		// This point is the box's Continue button; it calibrates with whatever tilt the device has
		// at that moment.
		Tap(477, 250);
		return Plane();
	}

	// The screen height at which a finger sets the throttle (right side, 400 px high from GUI y 120) to that share.
	static float Throttle(float share) { return 640 - (120 + 400 * (1 - share)); }

	// The plane in the air, pitched up by that angle, at the speed (engine and shown) that the throttle held at that share
	// keeps, as the model flies it.
	static FlightControllerV2 Flying(float height, float pitchUp, float share)
	{
		FlightControllerV2 fc = Calibrated();
		fc.transform.position = new Vector3(0, height, -2000);
		fc.transform.rotation = Quaternion.Euler(-pitchUp, 0, 0);
		fc.gameMode = GameMode.Flying;
		// Engine and shown speed are set together so the status box matches the model at once; a
		// share of 0.6 gives 600 and a forward velocity of 54.
		fc.speed.current = fc.speed.uiCurrent = share * 1000;
		fc.rigidbody.velocity = new Vector3(0, -5, share * 90);
		// The finger stays down after setup, so the throttle keeps the share that the speed was
		// set to.
		Engine.Touch(880, Throttle(share));
		Engine.Frame();
		return fc;
	}

	[Fact]
	public void ContinueCalibratesTheElevatorsToTheDevicesTilt()
	{
		Scenes.Load("Flight");
		// One frame must pass before the calibration box is drawn and can be checked.
		Engine.Frame();
		Assert.Equal("Calibration", Drawn("Label", 290)?.text);
		Engine.Tilt(NoseUp);
		Tap(477, 250);
		Assert.Null(Drawn("Label", 290));
		string calibration = log.Last(l => l.StartsWith("SetCalibration Pitch: "));
		// The value is the log line's third space-separated word and must match the NoseUp tilt.
		Assert.Equal(-30, float.Parse(calibration.Split(' ')[2]), 0);
		Assert.Equal("Broadcasting Calibration update", log.Last());
	}

	[Fact]
	public void ATouchShowsTheHudUntilThreeSecondsAfterTheLastTouch()
	{
		Calibrated();
		Engine.Frames(320);
		// After 320 untouched frames the HUD texture is fully faded and the throttle slider is
		// gone.
		Assert.InRange(Drawn("Texture", 187).alpha, -1, 0);
		Assert.Null(Drawn("VerticalSlider", 848));
		Assert.Equal("Speed: 0 mph\nAltitude: 4827 feet", Status());
		Engine.Touch(480, 320);
		Engine.Frames(60);
		Engine.Release();
		// 175 frames after release is still inside the three seconds, so the HUD is at full alpha.
		Engine.Frames(175);
		Assert.InRange(Drawn("Texture", 187).alpha, 1, 1.1f);
		Assert.NotNull(Drawn("VerticalSlider", 848));
		Engine.Frames(30);
		// 30 frames later the HUD is fading, and 60 more remove the slider.
		Assert.InRange(Drawn("Texture", 187).alpha, 0.1f, 0.9f);
		Engine.Frames(60);
		Assert.Null(Drawn("VerticalSlider", 848));
	}

	[Fact]
	public void WithoutAPauseMenuTheHudAndTheThrottleStillDraw()
	{
		Scenes.Load("Flight");
		// The static reference is cleared as well, so nothing still points at the destroyed menu.
		Object.Destroy(Plane().GetComponent<PauseMenu>());
		PauseMenu.comp = null;
		Tap(477, 250);
		Engine.Touch(480, 320);
		Engine.Frames(60);
		Assert.NotNull(Drawn("Texture", 187));
		Assert.NotNull(Drawn("VerticalSlider", 848));
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
	}

	[Fact]
	public void HeldThrottleRollsThePlaneToTakeOffSpeedAndNoseUpItClimbsAway()
	{
		FlightControllerV2 fc = Calibrated();
		// Throttle(0.95f) = 640 - (120 + 400 * 0.05) = 500.
		Engine.Touch(880, Throttle(0.95f));
		Engine.Frames(600);
		// After 600 frames the plane rolls at 60 to 79 mph and is still landed; the altitude has
		// not changed.
		Assert.Matches("^Speed: (6|7)[0-9] mph\nAltitude: 4827 feet$", Status());
		Assert.Equal(GameMode.Landed, fc.gameMode);
		Engine.Frames(480);
		Assert.InRange(fc.speed.mph, fc.speed.takeOffSpeed, 150);
		// A y of 1.55 is the plane resting on its wheels, before any pitch input.
		Assert.Equal(1.55f, fc.transform.position.y, 1);
		Engine.Tilt(NoseUp);
		Engine.Frames(600);
		Assert.Equal(GameMode.Flying, fc.gameMode);
		Assert.InRange(fc.transform.position.y, 5, 100);
		// A negative pitch wraps to 300 to 350 degrees on x, so this range means nose up.
		Assert.InRange(fc.transform.eulerAngles.x, 300, 350);
		Assert.Matches("^Speed: 1[3-6][0-9] mph\nAltitude: 4[89][0-9][0-9] feet$", Status());
	}

	// The wings' friction, which scales the elevators' and ailerons' forces, is 0.1 plus the sine of the angle of incidence.
	[Fact]
	public void WingFrictionFollowsTheSineOfTheAngleOfIncidence()
	{
		// The speed 54 passed below is 0.6 * 90, the forward velocity that Flying sets.
		FlightControllerV2 fc = Flying(500, 0, 0.6f);
		Engine.Frames(30);
		AssertWingFrictionFollowsTheSine(fc, 54);
	}

	[Fact]
	public void BelowStallSpeedTheStatusWarnsAndAStallDropsThePlaneUntilThrottleBringsSpeedBack()
	{
		FlightControllerV2 fc = Flying(500, 5, 0.6f);
		Assert.StartsWith("Speed: 126 mph\nAltitude:", Status());
		// y 100 lies below share 0's screen height of 120, past the slider's low end.
		Engine.Drag(880, 100);
		Engine.Frames(90);
		Assert.Matches("^Speed: 1[01][0-9] mph\n S T A L L   W A R N I N G$", Status());
		Assert.Equal(new Color(1, 0.3f, 0.3f).ToString(), fc.ui.comp.uiStringColor.ToString());
		Engine.Frames(1800); // flaps and gear down take 20 % off the multiplier, and so off the engine speed that stalls
		Assert.True(fc.stallDetection.stalled);
		float height = fc.transform.position.y;
		Engine.Frames(60);
		// A stalled plane sinks 30 units a second, as the direct stall test below shows, so about
		// 30 over 60 frames.
		Assert.InRange(height - fc.transform.position.y, 28, 40);
		// y 600 lies above share 1's height of 520, past the slider's high end.
		Engine.Drag(880, 600);
		Engine.Frames(540);
		Assert.False(fc.stallDetection.stalled);
		height = fc.transform.position.y;
		Engine.Frames(60);
		Assert.InRange(height - fc.transform.position.y, -10, 10);
		Assert.Equal(GameMode.Flying, fc.gameMode);
	}

	[Fact]
	public void ComingDownLevelAndSlowOntoTheRunwayLandsAndAtNoThrottleThePlaneRollsToAStop()
	{
		// The plane is 30 up, 1 degree nose down, sinking 5 a second at half throttle.
		FlightControllerV2 fc = Flying(30, -1, 0.5f);
		Engine.Frames(360);
		Assert.Contains("switch gameMode to landed!", log);
		Assert.Equal(GameMode.Landed, fc.gameMode);
		Engine.Drag(880, 100);
		// With the throttle at the bottom, 3000 frames let the plane roll to a full stop without a
		// crash.
		Engine.Frames(3000);
		Assert.Equal("Speed: 0 mph\nAltitude: 4827 feet", Status());
		Assert.Equal(Vector3.zero, fc.rigidbody.velocity);
		Assert.Equal(1.55f, fc.transform.position.y, 0.01f);
		Assert.DoesNotContain(log, l => l.StartsWith("Crashed!"));
	}

	[Fact]
	public void TheCameraButtonStepsTheCameraModeAndTheStatusNamesItForAWhile()
	{
		Calibrated();
		Engine.Frames(40);
		// This point is the camera button; one press moves it to Manual.
		Tap(268, 604);
		Assert.Equal(CameraMode.Manual, CameraController.cc.cameraMode);
		Assert.Equal("Manual Camera", Status());
		Engine.Frames(170);
		// The mode name is still shown 170 frames after the press, and speed returns by 190.
		Assert.Equal("Manual Camera", Status());
		Engine.Frames(20);
		Assert.StartsWith("Speed: 0 mph", Status());
	}

	[Theory]
	[InlineData(100, 75)]
	[InlineData(150, 75)]
	[InlineData(200, 40)]
	[InlineData(260, 0)]
	public void PitchIsReducedAtLowSpeedAndLessSoUpToTakeOffSpeedPlusThePitchLimitation(float mph, float reduction)
	{
		Scenes.Load("Flight");
		FlightControllerV2 fc = Plane();
		fc.speed.mph = mph;
		fc.PitchOverrides();
		Assert.Equal(reduction, fc.pitchOverrider.currentReduction, 3);
		// With a reduction of 40, a pitch of 40 becomes 40 * 60 / 100 = 24.
		Assert.Equal(40 * (100 - reduction) / 100, fc.ApplyPitchReduction(40), 3);
	}

	[Theory]
	[InlineData(40, 12.5f)]
	[InlineData(100, 10)]
	public void TheGroundTurnNarrowsWithSpeedUpToHalfTheTopSpeed(float velocity, float turn)
	{
		Scenes.Load("Flight");
		Assert.Equal(turn, Plane().EvaluateSpeedToTurn(velocity), 3);
	}

	[Fact]
	public void LowPowerStallsUnlessDivingAndPowerRecovers()
	{
		Scenes.Load("Flight");
		Engine.Frame();
		FlightControllerV2 fc = Plane();
		fc.speed.current = 300;
		fc.transform.rotation = Quaternion.Euler(10, 0, 0);
		// Rotation x of 10 is nose down; while diving, low power never stalls.
		for (int i = 0; i < 200; i++) fc.DetectStalling(true);
		Assert.False(fc.stallDetection.stalled);
		fc.transform.rotation = Quaternion.Euler(-10, 0, 0);
		// At 10 degrees nose up, more than 110 calls must pass without a stall, and a stall comes
		// within 10 more.
		for (int i = 0; i < 110 && !fc.stallDetection.stalled; i++) fc.DetectStalling(true);
		Assert.False(fc.stallDetection.stalled);
		for (int i = 0; i < 10; i++) fc.DetectStalling(true);
		Assert.True(fc.stallDetection.stalled);
		float height = fc.transform.position.y;
		fc.DetectStalling(true);
		// Each stalled call lowers the plane by 30 units per second of fixed time step.
		Assert.Equal(height - 30 * Time.fixedDeltaTime, fc.transform.position.y, 3);
		fc.speed.current = 700;
		// Raising engine speed to 700 lets 240 calls without stall input recover.
		for (int i = 0; i < 240; i++) fc.DetectStalling(false);
		Assert.False(fc.stallDetection.stalled);
	}

	[Theory]
	[InlineData("bottom", true, 100, false, "landed")]
	[InlineData("bottom", true, 150, false, "floor")]
	[InlineData("bottom", false, 100, false, "Crashed! Because: bottom")]
	[InlineData("front", true, 100, false, "Crashed! Because: front")]
	[InlineData("bottom", true, 100, true, "Crashed! Because: landed with no wheels!")]
	public void AGroundHitLandsSlowAndLevelBouncesFastAndCrashesOtherwise(string place, bool okToLand, float mph, bool gearUp, string outcome)
	{
		Scenes.Load("Flight");
		Engine.Frame();
		FlightControllerV2 fc = Plane();
		// 1.2 above the runway, so the 2-long downward ray below must hit the ground.
		fc.transform.position = new Vector3(0, 1.2f, -2800);
		fc.gameMode = GameMode.Flying;
		// Zeroing this lets the floor hit count at once.
		fc.landing.blockFloorCollide = 0;
		fc.landing.okToLand = okToLand;
		fc.speed.mph = mph;
		fc.gearsAndFlaps.gear = !gearUp;
		RaycastHit hit;
		Assert.True(Physics.Raycast(fc.transform.position, Vector3.down, out hit, 2));
		fc.handleRaycasts(hit, place == "bottom", place);
		// An explosion wins over landing and landing over a floor bounce; anything else is
		// "nothing", which matches no outcome.
		string happened = fc.prefabs.exploded ? log.Last(l => l.StartsWith("Crashed!")) : fc.gameMode == GameMode.Landed ? "landed"
			: fc.landing.collidingWithFloor > 0 ? "floor" : "nothing";
		Assert.StartsWith(outcome, happened);
	}
}
