/*
 * Drives the FlightClassic scene through simulated taps, touches, device tilts and frames,
 * checking the first flight model, FlightController, and its HUD. Most tests start from
 * Calibrated, which taps Continue and waits for the HUD. Many then call InTheAir, which sets
 * position, rotation, velocity, game mode, speed, throttle and flaps directly instead of flying
 * there. Text joins every label drawn in the last frame, and log holds messages in order, so
 * assertions read both only after the frames that produce them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightClassicTests : SceneTest
{
	// The first model pitches by the device's x tilt.
	static readonly Vector3 NoseUp = new Vector3(-0.5f, 0, -0.866f), Rest = new Vector3(0, 0, -1);

	static FlightController Plane() { return GameObject.Find("AIRPLANE").GetComponent<FlightController>(); }

	// What the labels of the last frame said.
	static string Text() { return string.Join(" / ", Engine.Drawn.Where(i => i.kind == "Label").Select(i => i.text)); }

	static GUITexture Gears() { return GameObject.Find("GUI/Gears").guiTexture; }

	// The scene after Continue, its HUD showing.
	static FlightController Calibrated()
	{
		Scenes.Load("FlightClassic");
		Tap(477, 250);
		// The 30 frames let the HUD come up before tests read its labels or tap its buttons.
		Engine.Frames(30);
		return Plane();
	}

	// The plane in the air, pitched down by that angle, at 60 m/s and 147 mph, flaps up, the throttle at 1000.
	static FlightController InTheAir(FlightController fc, float height, float pitchDown)
	{
		fc.transform.position = new Vector3(0, height, -2000);
		fc.transform.rotation = Quaternion.Euler(pitchDown, 0, 0);
		fc.rigidbody.velocity = fc.transform.forward * 60;
		fc.gameMode = GameMode.Flying;
		// With the default ui multiplier of 0.21 that MphToCurrent undoes, 700 × 0.21 = 147 mph.
		fc.speed.current = fc.speed.uiCurrent = 700;
		fc.ui.vSliderValue = 1000;
		fc.gearsAndFlaps.flaps = false;
		return fc;
	}

	[Fact]
	public void ContinueCalibratesTheElevatorsToTheDevicesTilt()
	{
		Scenes.Load("FlightClassic");
		Engine.Frames(100);
		Assert.StartsWith("Please place the device", Text());
		// NoseUp is a tilt of 30 degrees about x (sin 30° = 0.5, cos 30° ≈ 0.866). Tilting before
		// Continue makes it the calibrated neutral, so holding it in level flight keeps the pitch
		// near zero.
		Engine.Tilt(NoseUp);
		Tap(477, 250);
		Assert.StartsWith("Altitude: 4827 | Speed: 0 mph", Text());
		Assert.Equal("Broadcasting Calibration update", log.Last());
		FlightController fc = InTheAir(Plane(), 300, 0);
		Engine.Frames(60);
		// DeltaAngle maps an angle such as 359 to -1, so a slight nose-up still falls inside
		// -3..3.
		Assert.InRange(Mathf.DeltaAngle(0, fc.transform.eulerAngles.x), -3, 3);
		// Back at Rest, the plane is tilted forward of the calibrated neutral and pitches to a
		// positive x angle between 10 and 60.
		Engine.Tilt(Rest);
		Engine.Frames(240);
		Assert.InRange(fc.transform.eulerAngles.x, 10, 60);
	}

	// The wings' friction, which scales the elevators' and ailerons' forces, is 0.1 plus the sine of the angle of incidence.
	[Fact]
	public void WingFrictionFollowsTheSineOfTheAngleOfIncidence()
	{
		// At 60 degrees the friction is 0.1 + sin 60° ≈ 0.1 + 0.866 = 0.966.
		AssertWingFrictionFollowsTheSine(InTheAir(Calibrated(), 300, 0), 60);
	}

	[Fact]
	public void TheThrottleRollsThePlaneToTakeOffSpeedAndNoseUpItFliesUntilTheClimbBringsTheStallWarning()
	{
		FlightController fc = Calibrated();
		// The held touch raises the throttle. After 1850 frames it sits at 1450 to 1500, and the
		// plane, still Landed, rolls at 125 to 129 mph.
		Engine.Touch(880, 590);
		Engine.Frames(1850);
		Assert.InRange(fc.ui.vSliderValue, 1450, 1500);
		Assert.Matches("^Altitude: 4827 \\| Speed: 12[5-9] mph$", Text());
		Assert.Equal(GameMode.Landed, fc.gameMode);
		// Three seconds of NoseUp lift it off. The climb then bleeds speed until mph stays under
		// 1.05 times the stall speed.
		Engine.Tilt(NoseUp);
		Engine.Frames(180);
		Engine.Tilt(Rest);
		Engine.Frames(240);
		Assert.Equal(GameMode.Flying, fc.gameMode);
		Assert.InRange(fc.transform.position.y, 20, 60);
		// Text joins labels with " / ", so the stall warning, a second label, follows that
		// separator.
		Assert.Matches("^Altitude: 49[0-9][0-9] \\| Speed: [0-9]{2,3} mph / \n S T A L L   W A R N I N G$", Text());
		Assert.InRange(fc.speed.mph, 0, fc.speed.stallSpeed * 1.05f);
	}

	[Fact]
	public void TheGearsImageHalvesToggleFlapsAndInTheAirTheGearSwappingTheImageAndTheSpeedMultiplier()
	{
		FlightController fc = Calibrated();
		GearsAndFlaps gf = fc.gearsAndFlaps;
		Assert.Equal("FlapsOnGearOn", Gears().texture.name);
		// The multiplier is 0.85 with flaps and gear down, 0.9 with flaps up and 1 with both up,
		// so the flaps cost 0.05 and the gear 0.1.
		Assert.Equal(0.85f, gf.calculatedMultiplyer, 3);
		Tap(840, 40);
		// On the ground the gear tap leaves the image at GearOn and the wheels out; only after
		// InTheAir does the same tap retract them.
		Tap(920, 40);
		Assert.Equal("FlapsOffGearOn", Gears().texture.name);
		Engine.Frames(150);
		Assert.Equal(0.9f, gf.calculatedMultiplyer, 3);
		Assert.InRange(gf.flapSetup.pivotL.localEulerAngles.x, 0, 5);
		Assert.True(gf.gearSetup.animation.IsPlaying("Wheels Out"));
		InTheAir(fc, 300, 0);
		Tap(920, 40);
		Assert.Equal("FlapsOffGearOff", Gears().texture.name);
		Assert.True(gf.gearSetup.animation.IsPlaying("Wheels In"));
		Assert.Equal(1, gf.calculatedMultiplyer, 3);
	}

	[Fact]
	public void TheCameraButtonStepsTheCameraAndTheMapButtonShowsTheMapUntilATap()
	{
		Calibrated();
		Tap(76, 57);
		Assert.Equal(CameraMode.Manual, CameraController.cc.cameraMode);
		Assert.Equal("Manual Camera", Text());
		Engine.Frames(30);
		// While the map shows, time stops; a later tap anywhere closes it, logs the unlock and
		// restarts time.
		Tap(225, 57);
		Engine.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameObject.Find("Map").guiTexture.enabled);
		Assert.Equal(new Rect(482.6f, 21.4f, 16, 16).ToString(), GameObject.Find("MapBlip").guiTexture.pixelInset.ToString());
		Tap(480, 320);
		Assert.Equal("unlock map!", log.Last());
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameObject.Find("Map").guiTexture.enabled);
	}

	[Theory]
	[InlineData(false, "Crashed! - From the front  -  GameMode: Flying")]
	[InlineData(true, "Remote - Crashed!")]
	public void ACrashExplodesThePlaneAndNearBouncesScreenRestartsOnATap(bool remote, string crashed)
	{
		FlightController fc = Calibrated();
		// Without the message, 8 m up and pitched 60 degrees down, the plane strikes the ground
		// nose first within 30 frames. With it, the explode message crashes it at 300 m.
		InTheAir(fc, remote ? 300 : 8, remote ? 0 : 60);
		if (remote) fc.gameObject.SendMessage("explode");
		Engine.Frames(30);
		Assert.Contains(crashed, log);
		Assert.Contains("Using Plane's Original Velocity For Explosian!", log);
		Assert.False(fc.gameObject.activeInHierarchy);
		Assert.Equal("You Crashed!! Tap the screen to restart.", Text());
		Tap(480, 320);
		// Either way the restart tap loads level 3.
		Assert.Equal("level 3", log.Last());
	}

	[Fact]
	public void ComingDownGentlyOntoTheRunwayLandsAndAtTheThrottlesBottomThePlaneRollsToAStop()
	{
		// From 30 m up and 4 degrees nose down, the plane settles onto the runway and switches to
		// Landed without a crash.
		FlightController fc = InTheAir(Calibrated(), 30, 4);
		Engine.Frames(300);
		Assert.Contains("switch gameMode to landed!", log);
		Assert.Equal(GameMode.Landed, fc.gameMode);
		Tap(480, 320);
		Engine.Frames(30);
		Engine.Touch(880, 190);
		Engine.Frames(40);
		// Dragging from y 190 to y 100 pulls the throttle to its bottom, 500. After 1500 frames
		// the plane stands still there.
		Engine.Drag(880, 100);
		Engine.Frame();
		Engine.Release();
		Engine.Frames(1500);
		Assert.Equal(500, fc.ui.vSliderValue);
		Assert.Equal("Altitude: 4827 | Speed: 0 mph", Text());
		Assert.Equal(Vector3.zero, fc.rigidbody.velocity);
		Assert.DoesNotContain(log, l => l.Contains("Crashed!"));
	}

	[Theory]
	[InlineData(dguiLocations.Bottom_Right, 0, 0, 800, 0)]
	[InlineData(dguiLocations.Top_Left, 20, 10, 20, 550)]
	[InlineData(dguiLocations.Left, 20, 10, 20, 270)]
	public void TheGearsImageIsPlacedByItsLocationAndSpaces(dguiLocations location, int spaceX, int spaceY, float x, float y)
	{
		Scenes.Load("FlightClassic");
		Plane().ui.gearsUIOffset = spaceX;
		desktopGuiPositioning placing = Gears().GetComponent<desktopGuiPositioning>();
		placing.location = location;
		placing.spaceY = spaceY;
		Engine.Frame();
		// With a 160 by 80 image on the 960 by 640 screen, the expected corners work out as 960 -
		// 160 = 800, 640 - 80 - 10 = 550 and (640 - 80) / 2 - 10 = 270.
		Assert.Equal(new Rect(x, y, 160, 80), Gears().pixelInset);
	}

	[Theory]
	[InlineData(false, false, "FlapsOffGearOff")]
	[InlineData(false, true, "FlapsOffGearOn")]
	[InlineData(true, true, "FlapsOnGearOn")]
	[InlineData(true, false, "FlapsOnGearOff")]
	public void TheGearsImageIsTheResourceOfTheFlapsAndGearState(bool flaps, bool gear, string image)
	{
		Scenes.Load("FlightClassic");
		Engine.Frame();
		FlightController fc = Plane();
		fc.gearsAndFlaps.flaps = flaps;
		fc.gearsAndFlaps.gear = gear;
		fc.SetGearFlapImage();
		// The texture is read right after SetGearFlapImage, with no frame in between.
		Assert.Equal(image, Gears().texture.name);
	}

	[Fact]
	public void MphToCurrentUndoesTheUiMultiplier()
	{
		Scenes.Load("FlightClassic");
		FlightController fc = Plane();
		// 124 / 0.21 ≈ 590.48. Once uiMultiplyer is 0.5, 100 / 0.5 = 200.
		Assert.Equal(124 / 0.21f, fc.MphToCurrent(124), 3);
		fc.speed.uiMultiplyer = 0.5f;
		Assert.Equal(200, fc.MphToCurrent(100), 3);
	}
}
