/*
 * Exercises FlightControllerV2 and FlightUI in the Flight and FlightWater scenes: brakes, gear,
 * flaps and rudder controls, the countdown, waypoint arrows, water handling, the angle raise and
 * landing bounces. Calibrated taps Continue and returns the plane. Flying then sets the plane's
 * place, mode, speed and velocity and leaves a throttle touch held, which tests release before
 * tapping another control. Drawn finds the last drawn item with a given text, and log records the
 * messages that many assertions check. The last two tests call LeftOrRight and read the countdown
 * string without calibrating.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightControlsTests : SceneTest
{
	// The scene after its calibration box's Continue, the device at rest: the plane's flight model.
	static FlightControllerV2 Calibrated(string scene)
	{
		Scenes.Load(scene);
		Tap(477, 250);
		return GameObject.Find("AIRPLANE").GetComponent<FlightControllerV2>();
	}

	// The plane put in the air over the runway's south half at 150 mph, level or sinking, the throttle held at 70 %.
	static FlightControllerV2 Flying(FlightControllerV2 fc, float height, float sink)
	{
		fc.transform.position = new Vector3(0, height, -2000);
		fc.gameMode = GameMode.Flying;
		fc.speed.current = fc.speed.uiCurrent = 700;
		fc.rigidbody.velocity = new Vector3(0, -sink, 70);
		// The throttle touch stays held until a later Release.
		Engine.Touch(880, 400);
		Engine.Frame();
		return fc;
	}

	/// <summary>
	/// Returns null when nothing with that text was drawn, which the arrow test relies on.
	/// </summary>
	static GUI.Item Drawn(string text) { return Engine.Drawn.LastOrDefault(i => i.text == text); }

	[Fact]
	public void TheBrakesButtonTogglesTheBrakesWhichOnTheGroundCutTheThrottlesReachAndSlowThePlaneFaster()
	{
		FlightControllerV2 fc = Calibrated("Flight");
		Engine.Touch(880, 500);
		// Full throttle for 600 frames, then a drag to the bottom and a release, leave the plane
		// coasting.
		Engine.Frames(600);
		Engine.Drag(880, 100);
		Engine.Frame();
		Engine.Release();
		Engine.Frames(60);
		float mph = fc.speed.mph;
		Engine.Frames(60);
		// coasting is the mph lost over 60 frames without brakes. With the brakes on, the next 60
		// frames must lose about ten times as much.
		float coasting = mph - fc.speed.mph;
		Tap(618, 604);
		Assert.Equal("Break Toggled: True!", log.Last());
		mph = fc.speed.mph;
		Engine.Frames(60);
		Assert.InRange(coasting, 2, 4);
		Assert.InRange(mph - fc.speed.mph, 20, 24);
		Engine.Touch(880, 500);
		Engine.Frames(300);
		Assert.InRange(fc.speed.mph, 1, 7); // the throttle's top now reaches about 25 of 1000
		Engine.Release();
		Engine.Frame();
		Tap(618, 604);
		Assert.Equal("Break Toggled: False!", log.Last());
	}

	[Fact]
	public void TheGearButtonIsDisabledOnTheGroundInFlightItRetractsAndExtendsTheGearAndATouchDownWithItUpExplodes()
	{
		FlightControllerV2 fc = Calibrated("Flight");
		Animation gear = fc.gearsAndFlaps.gearSetup.animation;
		// On the ground the gear tap logs nothing, and the gearOn image is drawn at alpha 0.2.
		Engine.Frames(40);
		Tap(793, 604);
		Assert.DoesNotContain("Toggled Landing Gear!", log);
		Assert.Equal(0.2f, Drawn("gearOn").alpha, 2);
		Assert.True(gear.IsPlaying("Wheels Out Static"));
		// At 60 m up the button works, and each tap, 120 frames apart, swaps Wheels In and Wheels
		// Out.
		Flying(fc, 60, 0);
		Engine.Release();
		Tap(793, 604);
		Assert.Equal("Toggled Landing Gear!", log.Last());
		Assert.True(gear.IsPlaying("Wheels In"));
		Assert.NotNull(Drawn("gearOff"));
		Engine.Frames(120);
		Tap(793, 604);
		Assert.True(gear.IsPlaying("Wheels Out"));
		Engine.Frames(120);
		Tap(793, 604);
		Assert.True(gear.IsPlaying("Wheels In"));
		Flying(fc, 3, 2); // just over the runway, sinking
		// With the wheels in, the touchdown ends in the crash logged as landing with no wheels.
		Engine.Frames(120);
		Assert.Contains("Crashed! Because: landed with no wheels!  -  GameMode: Flying", log);
	}

	[Fact]
	public void WithoutAGearAnimationTheGearStillRetractsInFlight()
	{
		FlightControllerV2 fc = Calibrated("Flight");
		// With the animation removed, the toggle must still clear gear and throw no exception.
		fc.gearsAndFlaps.gearSetup.animation = null;
		Engine.Frames(40);
		Flying(fc, 60, 0);
		Engine.Release();
		Tap(793, 604);
		Engine.Frames(2);
		Assert.Contains("Toggled Landing Gear!", log);
		Assert.False(fc.gearsAndFlaps.gear);
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
	}

	[Fact]
	public void TheFlapsSliderTurnsBothFlapPivotsToItsSettingUntilAlignedAndFlapsDownLowerTheSpeedMultiplier()
	{
		FlightControllerV2 fc = Calibrated("Flight");
		Transform left = GameObject.Find("FlapPivotL").transform, right = GameObject.Find("FlapPivotR").transform;
		Assert.Equal(0.8f, fc.gearsAndFlaps.calculatedMultiplyer, 3); // flaps all down and gear down: 10 % off each
		Engine.Touch(80, 320);
		// While the slider is held, the left pivot reads 340, that is -20 degrees, and is not yet
		// aligned.
		Engine.Frames(60);
		Assert.Equal(340, left.localEulerAngles.x, 0);
		Assert.False(fc.ui.comp.flaps.flapsAllignedL);
		Engine.Release();
		// After release both pivots settle within 0.4 degrees of -15 and report aligned.
		Engine.Frames(120);
		Assert.True(fc.ui.comp.flaps.flapsAllignedL && fc.ui.comp.flaps.flapsAllignedR);
		Assert.InRange(Quaternion.Angle(left.localRotation, Quaternion.Euler(-15, 0, 0)), 0, 0.4f);
		Assert.InRange(Quaternion.Angle(right.localRotation, Quaternion.Euler(-15, 0, 0)), 0, 0.4f);
		// Going from 0.8 to 0.85 leaves 5 % off for the flaps at this setting, beside the gear's
		// 10 %.
		Assert.Equal(0.85f, fc.gearsAndFlaps.calculatedMultiplyer, 3);
		Flying(fc, 300, 0); // level: the flight's speed multiplier is the flaps' and gear's
		Assert.Equal(0.85f, fc.speed.multiplier, 2);
	}

	[Fact]
	public void TheRudderSliderYawsThePlaneInFlightAndTurnsTheRudderAndReleasedItSpringsBackToTheCentre()
	{
		FlightControllerV2 fc = Flying(Calibrated("Flight"), 300, 0);
		Transform rudder = GameObject.Find("Rudder").transform;
		Engine.Release();
		Engine.Frame();
		Engine.Touch(480, 80);
		Engine.Frame();
		// Dragging to x 715 pushes the slider to 0.95..1. The rudder then turns to 360 - 25 ×
		// slider, about 335 at full.
		Engine.Drag(715, 80);
		Engine.Frames(120);
		Assert.InRange(fc.ui.comp.rudderSlider, 0.95f, 1);
		Assert.InRange(fc.transform.eulerAngles.y, 5, 90);
		Assert.Equal(360 - 25 * fc.ui.comp.rudderSlider, rudder.localEulerAngles.y, 2);
		Engine.Release();
		// Released, the slider swings past the centre to between -0.25 and -0.1 after 45 frames.
		// After 60 more it rests at exactly 0, with the rudder straight.
		Engine.Frames(45);
		Assert.InRange(fc.ui.comp.rudderSlider, -0.25f, -0.1f);
		Engine.Frames(60);
		Assert.Equal(0, fc.ui.comp.rudderSlider);
		Assert.Equal(0, rudder.localEulerAngles.y);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheCountdownCountsDownOnTheHudAndAtZeroExplodesThePlaneIfSoSetAndCreatesItsObjectOnce(bool blowUp)
	{
		Scenes.Load("Flight");
		FlightUI ui = GameObject.Find("AIRPLANE").GetComponent<FlightUI>();
		// 3.5 s are left; 60 frames later the HUD shows two whole seconds at full alpha.
		ui.countdown.timer = 3.5f;
		ui.countdown.blowUpPlaneWhenOnZero = blowUp;
		Engine.Frames(60);
		Assert.InRange(Drawn("Countdown:\n00:00:02").alpha, 0.95f, 1);
		Engine.Frames(155);
		// By 215 frames the timer has run out. With blowUpPlaneWhenOnZero the plane crashes as
		// Remote while Landed and is gone; otherwise it stays.
		Assert.Equal(blowUp, log.Contains("Crashed! Because: Remote  -  GameMode: Landed"));
		Assert.Equal(!blowUp, GameObject.Find("AIRPLANE") != null);
		Engine.Frames(60);
		// Another 60 frames at zero still leave one Time Up clone.
		Assert.Single(Engine.SceneObjects(), o => o.name == "Time Up(Clone)");
	}

	[Theory]
	[InlineData(200, 0, "downArrow")]
	[InlineData(2000, -2700, "rightArrow")]
	[InlineData(0, -3000, "leftArrow")]
	public void FlightUIShowsAnArrowTowardsAWaypointOffScreenAndADownArrowUnderItsLabelOverOneAhead(float x, float z, string arrow)
	{
		Calibrated("Flight");
		GameObject.Find("Waypoint").transform.position = new Vector3(x, 0, z);
		Engine.Frames(300);
		// Arrows drawn outside the 960 by 640 screen are ignored, and exactly one must be inside
		// it.
		GUI.Item shown = Engine.Drawn.Single(i => i.text.EndsWith("Arrow") && new Rect(0, 0, 960, 640).Contains(new Vector2(i.rect.x, i.rect.y)));
		Assert.Equal(arrow, shown.text);
		// Only the down arrow, for a waypoint ahead, shares its y with the Waypoint label.
		Assert.Equal(arrow == "downArrow", Drawn("Waypoint") != null && Drawn("Waypoint").rect.y == shown.rect.y);
	}

	[Fact]
	public void ASeaplaneOnWaterPlaysItsWaterEffectsWhileItMovesStopsThemAtRestAndBobs()
	{
		FlightControllerV2 fc = Calibrated("FlightWater");
		Transform hull = fc.water.bobTransform;
		Engine.Touch(880, 500);
		Engine.Frames(120);
		// low and high start beyond any height the hull reaches, so the first frame replaces both.
		float low = 9, high = -9;
		for (int i = 0; i < 300; i++)
		{
			Engine.Frame();
			low = Mathf.Min(low, hull.localPosition.y);
			high = Mathf.Max(high, hull.localPosition.y);
		}
		Assert.True(fc.water.onWater);
		Assert.All(fc.prefabs.waterSFX, p => Assert.True(p.isPlaying));
		// Under throttle the hull bobs through 0.15 to 0.2 over 300 frames, with every water
		// effect playing.
		Assert.InRange(high - low, 0.15f, 0.2f);
		Engine.Drag(880, 100);
		Engine.Frame();
		Engine.Release();
		Engine.Frame();
		// Throttle down and brakes on bring the seaplane to a full stop, Landed, with every water
		// effect stopped.
		Tap(618, 604);
		Engine.Frames(300);
		Assert.Equal(Vector3.zero, fc.rigidbody.velocity);
		Assert.All(fc.prefabs.waterSFX, p => Assert.False(p.isPlaying));
		Assert.Equal(GameMode.Landed, fc.gameMode);
	}

	[Fact]
	public void APlaneThatCannotLandOnWaterRunningOffTheRunwayIntoTheLakeExplodesWithTheSplash()
	{
		FlightControllerV2 fc = Calibrated("Flight");
		// At z 2900, moving 60 m/s along +z with a one-frame throttle touch, the plane runs into
		// the lake.
		fc.transform.position = new Vector3(0, 1.55f, 2900);
		fc.speed.current = fc.speed.uiCurrent = 600;
		fc.rigidbody.velocity = new Vector3(0, 0, 60);
		Engine.Touch(880, 500);
		Engine.Frame();
		Engine.Release();
		Engine.Frames(300);
		Assert.Contains("Hit Water!", log);
		Assert.Contains("Crashed! Because: bottom  -  GameMode: Flying", log);
		Assert.NotNull(GameObject.Find("Splash(Clone)"));
		// A water crash spawns the splash and no explosion.
		Assert.Null(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void AboveItsSpeedTheAngleRaiseTiltsAndLiftsItsTransformAndBelowItSettlesBack()
	{
		FlightControllerV2 fc = Calibrated("Flight");
		Transform body = fc.angleRaise.trans;
		Engine.Touch(880, 500);
		Engine.Frames(300);
		// Below speedToRaise the body stays at its local origin.
		Assert.InRange(fc.speed.mph, 1, fc.angleRaise.speedToRaise - 1);
		Assert.Equal(Vector3.zero, body.localPosition);
		Engine.Frames(900);
		// Above speedToRaise the body lifts 1.8 to 2 and rolls to 350..351, about -10 degrees.
		Assert.InRange(body.localPosition.y, 1.8f, 2);
		Assert.InRange(body.localEulerAngles.z, 350, 351);
		Engine.Drag(880, 100);
		Engine.Frame();
		Engine.Release();
		Engine.Frame();
		// Throttle down and brakes bring the speed back below speedToRaise. The body then eases to
		// within 0.3 of the origin and 1.5 degrees of level.
		Tap(618, 604);
		Engine.Frames(900);
		Assert.InRange(body.localPosition.y, 0, 0.3f);
		Assert.InRange(body.localEulerAngles.z, 358.5f, 360);
	}

	[Fact]
	public void TouchingTheRunwayTooFastBouncesThePlaneUpByTheForceForItsSinkRateWithTireSmokeAndABump()
	{
		FlightControllerV2 fc = Flying(Calibrated("Flight"), 8, 3);
		float sink = 0;
		// The loop keeps the downward speed from the frame before the tire smoke appears, which is
		// the sink at touchdown.
		for (int i = 0; i < 300 && GameObject.Find("TireSmoke(Clone)") == null; i++)
		{
			sink = -fc.rigidbody.velocity.y;
			Engine.Frame();
		}
		Assert.InRange(sink, 3, 4);
		// The upward kick is 350 × (sink - 0.25) / 4.75 / mass. At a sink of 3.5 that is 350 ×
		// 3.25 / 4.75 ≈ 239.5, divided by the mass and added to the velocity.
		Assert.Equal(350 * (sink - 0.25f) / 4.75f / fc.rigidbody.mass, fc.rigidbody.velocity.y + sink, 1);
		// One smoke clone stands at each tire location, in the same order.
		Assert.Equal(fc.prefabs.tireLocations.Select(t => t.position), Engine.SceneObjects().Where(o => o.name == "TireSmoke(Clone)").Select(o => o.transform.position));
		Assert.True(fc.bouncing.audio.isPlaying);
		Assert.StartsWith("Bump", fc.bouncing.audio.clip.name);
	}

	[Theory]
	[InlineData(10, 100, 10, true)]
	[InlineData(-10, 100, -10, true)]
	[InlineData(10, -100, -55, false)]
	public void LeftOrRightIsTheTargetsSideDistanceInFrontAndBeyondTheFrontSpaceToTheLeftBehind(float x, float z, float side, bool facing)
	{
		Scenes.Load("Flight");
		FlightUI ui = GameObject.Find("AIRPLANE").GetComponent<FlightUI>();
		Transform target = GameObject.Find("Waypoint").transform;
		target.position = ui.transform.position + new Vector3(x, 0, z);
		// A target 10 to either side and 100 ahead returns that offset, with facingTarget set. One
		// 100 behind returns -55 and clears it.
		Assert.Equal(side, ui.LeftOrRight(target), 3);
		Assert.Equal(facing, ui.navigation.facingTarget);
	}

	[Theory]
	[InlineData(3725.5f, "Countdown:\n01:02:05")]
	[InlineData(59.99f, "Countdown:\n00:00:59")]
	[InlineData(0, "Countdown:")]
	public void TheCountdownShowsItsLabelOverHoursMinutesAndSecondsLeftAndAtZeroTheLabelAlone(float timer, string shown)
	{
		Scenes.Load("Flight");
		FlightUI ui = GameObject.Find("AIRPLANE").GetComponent<FlightUI>();
		ui.countdown.timer = timer;
		ui.countdown.blowUpPlaneWhenOnZero = false;
		Engine.Frame();
		// 3725.5 s is 1 h 2 min 5.5 s, shown as 01:02:05. The fraction is dropped, so 59.99 shows
		// 59, and at 0 only the label is left.
		Assert.Equal(shown, ui.countdown.formattedString);
	}
}
