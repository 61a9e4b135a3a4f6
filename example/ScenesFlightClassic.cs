// The first flight model's scene: the AIRPLANE with FlightController, which draws its own controls (throttle, camera and map
// buttons, status) and takes taps on its gear and flaps image "GUI/Gears"; "Main Camera" with CameraController; NearBounce's
// crash screen on "GUI"; a map. The runway, the angle helpers, the explosion and the map are the "Flight" scene's builders.
using UnityEngine;

public static partial class Scenes
{
	// A plane standing at the start of a 6 km runway, nose along +z, gear and flaps down.
	public static void FlightClassic()
	{
		Runway(Vector3.zero, 6000);
		MainCamera(null, Vector3.zero).AddComponent<CameraController>();
		GameObject gui = Make("GUI");
		gui.AddComponent<NearBounce>();
		GameObject gears = Make("Gears", gui.transform, Vector3.zero);
		gears.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 160, 80);
		gears.AddComponent<desktopGuiPositioning>().location = dguiLocations.Bottom_Right;
		FlightController fc = ClassicAirplane(new Vector3(0, 1.55f, -2800));
		fc.prefabs.explosion = ExplosionPrefab("Explosion");
		MapOverlay(new Vector3(-3000, 0, -3000), new Vector3(3000, 0, 3000), new Vector3(1500, 300, 2500));
	}

	// The AIRPLANE as "Flight"'s plane is built, with FlightController, the angle helpers, the flap pivots and the gear's
	// animation, and the four gear and flaps images under their Resources paths.
	static FlightController ClassicAirplane(Vector3 position)
	{
		GameObject plane = PlaneBody(position);
		Transform t = plane.transform;
		FlightController fc = plane.AddComponent<FlightController>();
		AngleHelpers(t, fc.landing, fc.stallDetection);
		fc.ui.calibrationSkin = Skin("Calibration", 0);
		fc.ui.statusBox = Blank("statusBox", 239, 62);
		fc.ui.uiBackground = Blank("uiBackground", 4, 4);
		fc.ui.fixGearUIOffset = true;

		GearsAndFlaps gf = fc.gearsAndFlaps;
		gf.flapSetup.active = true;
		gf.flapSetup.pivotL = Make("FlapLeft", t, new Vector3(-2, 0, -0.5f)).transform;
		gf.flapSetup.pivotR = Make("FlapRight", t, new Vector3(2, 0, -0.5f)).transform;
		gf.flapSetup.offRotationL = gf.flapSetup.offRotationR = Quaternion.identity;
		gf.flapSetup.onRotationL = gf.flapSetup.onRotationR = Quaternion.Euler(30, 0, 0);
		gf.gearSetup.active = true;
		gf.gearSetup.animation = Make("Wheels", t, new Vector3(0, -1, 0)).AddComponent<Animation>();
		gf.gearSetup.animation.AddClip(new AnimationClip(), gf.gearSetup.wheelsOut);
		gf.gearSetup.animation.AddClip(new AnimationClip(), gf.gearSetup.wheelsIn);
		string[] images = { "FlapsOffGearOff", "FlapsOffGearOn", "FlapsOnGearOn", "FlapsOnGearOff" };
		gf.paths.flapsOffGearOff = "Gears/" + images[0];
		gf.paths.flapsOffGearOn = "Gears/" + images[1];
		gf.paths.flapsOnGearOn = "Gears/" + images[2];
		gf.paths.flapsOnGearOff = "Gears/" + images[3];
		foreach (string image in images) Engine.AddResource("Gears/" + image, Blank(image, 160, 80));
		return fc;
	}
}
