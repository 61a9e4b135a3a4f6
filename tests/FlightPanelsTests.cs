using System.Linq;
using UnityEngine;
using Xunit;

public class FlightPanelsTests : SceneTest
{
	static FlightControllerV2 Plane() { return GameObject.Find("AIRPLANE").GetComponent<FlightControllerV2>(); }

	/// <summary>
	/// Takes the last matching item, so this is the text the latest frame drew, or null when that
	/// frame drew none.
	/// </summary>
	static string Label(float y) { GUI.Item item = Engine.Drawn.LastOrDefault(i => i.kind == "Label" && i.rect.x == 290 && i.rect.y == y); return item == null ? null : item.text; }

	static GUITexture Texture(string name) { return GameObject.Find(name).guiTexture; }

	// The flight scene after Continue, its HUD shown; with the pause menu open if asked.
	static FlightControllerV2 Calibrated(bool paused)
	{
		Scenes.Load("Flight");
		return Continue(paused);
	}

	static FlightControllerV2 Continue(bool paused)
	{
		Tap(477, 250);
		Engine.Frames(60);
		// 919,604 is the pause button.
		if (paused) Tap(919, 604);
		return Plane();
	}

	// The camera button, pressed while the HUD shows (its presses are half a second apart at least).
	static void NextCamera()
	{
		Tap(268, 604);
		// 40 frames at 60 fps is about 0.67 s, which keeps the next press past the half-second
		// gap.
		Engine.Frames(40);
	}

	// FlightUI's pause button, or the HUD's (unseen) graphics button under the middle of the strip.
	[Theory]
	[InlineData(919, 604, "We pressed Pause!")]
	[InlineData(480, 556, "Show Graphics!")]
	public void ThePauseOrGraphicsButtonStopsTimeUnderTheMenuAndResumeRestartsIt(float x, float y, string pressed)
	{
		Calibrated(false);
		Tap(x, y);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Game Paused", Label(95));
		Assert.Contains(pressed, log);
		// 480,400 is Resume.
		Tap(480, 400);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Label(95));
	}

	[Theory]
	[InlineData(330, "Are you sure you want to restart this flight?", "level Flight")]
	[InlineData(120, "Are you sure you want to end this flight and return to the Main Menu?", "level BlackToMainMenu")]
	public void RestartAndEndFlightAskFirstNoGoesBackAndYesLoadsTheLevel(float button, string question, string level)
	{
		Calibrated(true);
		Tap(480, button);
		Assert.Equal(question, Label(235));
		// 480,230 is No; 480,300 is Yes.
		Tap(480, 230);
		Assert.StartsWith("Tap 'Resume'", Label(135));
		Tap(480, button);
		Tap(480, 300);
		Assert.Contains(level, log);
	}

	[Fact]
	public void RecalibrateTakesTheDevicesTiltAndResumes()
	{
		Calibrated(true);
		Engine.Tilt(new Vector3(0, -0.5f, -0.866f));
		Tap(480, 260);
		// The tilt (0, -0.5, -0.866) is 30 degrees nose up, logged as pitch -30 in the line's
		// third word.
		Assert.Equal(-30, float.Parse(log.Last(l => l.StartsWith("SetCalibration")).Split(' ')[2]), 0);
		Assert.False(PauseMenu.comp.showUI);
		Assert.Equal(1, Time.timeScale);
	}

	// A mile along the runway, then the Stats page; after a restart the level's miles start again and the total goes on.
	[Fact]
	public void StatsShowTheMilesOfThisFlightAndTheTotalKeptAcrossLevels()
	{
		FlightControllerV2 fc = Calibrated(false);
		// 1609.344 m is one mile, so the stats read 1.00.
		fc.transform.position += new Vector3(0, 0, 1609.344f);
		Engine.Frame();
		Tap(919, 604);
		Tap(389, 190);
		Assert.Equal("You have currently flown 1.00 Flight Miles.\nYou have a total of 1.00 Flight Miles.\n", Label(235));
		Tap(480, 230);
		// Restart, then Yes, so the level loads again and its own miles start from 0.
		Tap(480, 330);
		Tap(480, 300);
		Assert.Contains("level Flight", log);
		Continue(true);
		Tap(389, 190);
		Assert.Equal("You have currently flown 0.00 Flight Miles.\nYou have a total of 1.00 Flight Miles.\n", Label(235));
	}

	// The program starting again: Platform's settings as they start, the prefs kept.
	static void NewStart()
	{
		// Resets the statics to their start values, while PlayerPrefs keeps what was saved.
		Platform.tier = "standard";
		Platform.clouds = true;
	}

	// High restarts the level with the tier saved; at the next start, High offers the clouds, and their choice is kept too.
	[Fact]
	public void GraphicsSavesTheTierAndTheCloudsAndPlatformReadsThemAtTheNextStart()
	{
		Calibrated(true);
		Tap(571, 190);
		Assert.Equal("Current graphics tier is \"standard\". select below to change (this will restart the level)", Label(135));
		Assert.Equal("Clouds are off", Label(385));
		// 480,420 is High. It saves the tier and then restarts the level.
		Tap(480, 420);
		Assert.Equal("level 9", log.Last());
		Assert.Equal("high", PlayerPrefs.GetString("FULV.GRAPHICS"));
		NewStart();
		Calibrated(true);
		Assert.Equal("high", Platform.tier);
		Tap(571, 190);
		Assert.Equal("Clouds are on", Label(385));
		// 480,200 switches the clouds and saves 0 for off.
		Tap(480, 200);
		Assert.Equal("Clouds are off", Label(385));
		Assert.Equal(0, PlayerPrefs.GetInt("FULV.CLOUDS"));
		NewStart();
		Scenes.Load("Flight");
		Assert.False(Platform.clouds);
		Assert.Equal("high", Platform.tier);
	}

	// The map shows 8 km square; the plane stands 1.2 km north of its south edge, in the middle; the waypoint 5.5 km east
	// and 6.5 km north of the south-west corner. The blips sit at those shares of the screen (less twice a blip's width).
	[Fact]
	public void TheMapButtonStopsTimeOverTheMapWithTheBlipsAndATapClosesItAndTimeRuns()
	{
		Calibrated(false);
		Tap(443, 604);
		Engine.Frames(2);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Texture("Map").enabled);
		Rect blip = Texture("MapBlip").pixelInset, waypoint = Texture("WaypointBlip").pixelInset;
		// 960 / 7968 * 4000 ≈ 481.93 px and 640 / 7968 * 1200 ≈ 96.39 px.
		Assert.Equal(960f / 7968 * 4000, blip.x, 2);
		Assert.Equal(640f / 7968 * 1200, blip.y, 2);
		Assert.Equal(960f / 7968 * 5500, waypoint.x, 2);
		Assert.Equal(640f / 7968 * 6500, waypoint.y, 2);
		Tap(100, 100);
		Assert.Contains("unlock map!", log);
		Assert.False(Texture("Map").enabled || Texture("MapBlip").enabled || Texture("WaypointBlip").enabled);
		Assert.Equal(1, Time.timeScale);
		Engine.Frames(60);
		Assert.Equal(1, Time.timeScale);
		// The map button at x 362 draws again once time runs.
		Assert.NotNull(Engine.Drawn.FirstOrDefault(i => i.kind == "Button" && i.rect.x == 362));
	}

	// Cockpit, then Tower: the panel comes into view with its pointers on the plane's instruments, then goes out again.
	[Theory]
	[InlineData(true, "panel550mph", 600, 550)]
	[InlineData(false, "panel200mph", 240, 220)]
	public void InTheCockpitCameraThePanelComesInWithItsPointersAndGoesOutInOtherModes(bool use550mph, string texture, float maxSpeed, float maxClamp)
	{
		Scenes.Load("Flight");
		Cockpit cockpit = Cockpit.comp;
		// This is set before Continue so the panel takes its texture at start.
		cockpit.panel.use550mph = use550mph;
		FlightControllerV2 fc = Continue(false);
		Assert.Equal(texture, cockpit.panel.material.mainTexture.name);
		Assert.Equal(maxSpeed, cockpit.speed.maxSpeed);
		Assert.Equal(maxClamp, cockpit.speed.maxClamp);
		NextCamera();
		NextCamera();
		Assert.Equal(CameraMode.Cockpit, CameraController.cc.cameraMode);
		// The throttle at y 360 is a share of 0.6 (640 - (120 + 400 * 0.4)).
		Engine.Touch(880, 360);
		Engine.Frame();
		fc.transform.position = new Vector3(0, 300, -2000);
		fc.transform.rotation = Quaternion.Euler(-10, 90, 20);
		fc.gameMode = GameMode.Flying;
		fc.speed.current = fc.speed.uiCurrent = 600;
		// 54 m/s is 0.6 * 90, the same speed that Flying gives for this share.
		fc.rigidbody.velocity = fc.transform.forward * 54;
		Engine.Frames(60);
		Assert.Equal(0, Vector3.Distance(cockpit.transform.localPosition, new Vector3(0, -0.4f, 0.8f)), 2);
		Transform plane = fc.transform;
		// The speed pointer turns 320 degrees at maxSpeed.
		Assert.Equal(cockpit.speed.current * 320 / maxSpeed, cockpit.speed.pointer.localEulerAngles.z, 2);
		Assert.InRange(cockpit.speed.current, 100, 140);
		// On the runway y is 1.55, and 1.55 * 3.281 ≈ 5.09 rounds to 5, which gives 5 + 4822 =
		// 4827 feet, as the status shows.
		float feet = Mathf.Round(plane.position.y * 3.281f) + 4822;
		// The long pointer turns 0.36 degrees a foot within each thousand; the short one turns
		// 0.036.
		Assert.Equal(feet % 1000 * 0.36f, cockpit.altitude.pointer.localEulerAngles.z, 0);
		Assert.Equal(feet * 0.036f, cockpit.altitude.smallPointer.localEulerAngles.z, 0);
		// The compass pointer turns against the heading.
		Assert.Equal(360 - plane.eulerAngles.y, cockpit.compass.pointer.localEulerAngles.z, 0);
		Assert.Equal(plane.eulerAngles.z, cockpit.horizon.wingTrans.localEulerAngles.z, 0);
		Assert.Equal(Vector3.Dot(plane.forward, Vector3.down) * 0.1f, cockpit.horizon.pitchTrans.localPosition.y, 2);
		NextCamera();
		Engine.Frames(60);
		Assert.Equal(0, Vector3.Distance(cockpit.transform.localPosition, new Vector3(0, -1.15f, 0.3f)), 2);
	}

	// The blip keeps inside the map: south-west of it, at the map's corner; north-east of it, a blip's size in from the corner.
	[Theory]
	[InlineData(-9000, -9000, 0, 0)]
	[InlineData(9000, 9000, 944, 624)]
	public void TheMapBlipStaysOnTheMap(float x, float z, float blipX, float blipY)
	{
		FlightControllerV2 fc = Calibrated(false);
		fc.transform.position = new Vector3(x, 500, z);
		fc.ui.showMap = true;
		Engine.Frame();
		Rect blip = Texture("MapBlip").pixelInset;
		// 944 = 960 - 16 and 624 = 640 - 16, so the blip is kept one blip's size in from the
		// corner.
		Assert.Equal(new Vector2(blipX, blipY), new Vector2(blip.x, blip.y));
	}

	// The long pointer shows the hundreds (a turn for 1000 feet, starting again past each thousand), the short one the
	// thousands (a turn for 10000 feet, where it stops).
	[Theory]
	[InlineData(999, 359.64f, 35.964f)]
	[InlineData(1000, 0, 36)]
	[InlineData(12250, 90, 360)]
	public void TheAltimetersPointersShowHundredsAndThousands(float feet, float hundreds, float thousands)
	{
		Scenes.Load("Flight");
		Engine.Frame();
		CameraController.cc.cameraMode = CameraMode.Cockpit;
		Cockpit.comp.altitude.current = feet;
		Engine.Frame();
		// For 12250 feet the hundreds part is 250 * 0.36 = 90, and the thousands pointer stops at
		// 360.
		Assert.Equal(hundreds, Cockpit.comp.altitude.destinationAngleHundreds, 2);
		Assert.Equal(thousands, Cockpit.comp.altitude.destinationAngle, 2);
	}
}
