// The flight scenes: the AIRPLANE (FlightControllerV2 and its HUD FlightUI) on a runway, with the helpers, the camera rig
// and the GUI that the flight model looks up. Each part has its own builder, so that other flight scenes reuse them.
using UnityEngine;

public static partial class Scenes
{
	// A plane standing at the start of a 6 km runway, nose along +z, its camera following it.
	public static void Flight()
	{
		Runway(Vector3.zero, 6000);
		Flyable(new Vector3(0, 1.55f, -2800));
		MapCockpitAndPlatform(new Vector3(-4000, 0, -4000), new Vector3(4000, 0, 4000), new Vector3(1500, 300, 2500));
		CrashSite();
		FlightSights();
	}

	// What every flight scene holds: the camera rig, the "GUI" object (which receives "crash") and the AIRPLANE.
	static FlightControllerV2 Flyable(Vector3 planePosition)
	{
		CameraRig();
		Make("GUI");
		return Airplane(planePosition);
	}

	// "CameraParent" with its CameraController and the "Main Camera" behind and above the plane.
	static CameraController CameraRig()
	{
		GameObject rig = Make("CameraParent");
		MainCamera(rig.transform, new Vector3(0, 4, -16));
		return rig.AddComponent<CameraController>();
	}

	// A long flat box whose top is at the given point.
	static GameObject Runway(Vector3 top, float length)
	{
		GameObject runway = Make("Runway", null, top - new Vector3(0, 0.5f, 0));
		runway.AddComponent<BoxCollider>().size = new Vector3(60, 1, length);
		return runway;
	}

	// The AIRPLANE that both flight models fly, on layer 2 (which its own ground rays skip), its centre landed.planeHeight - 5
	// (1.55 m) above the ground. The force points: wings 3 m out, nose and tail 3 m ahead and behind, 1 m out; thrust and
	// the nose forces at the nose; the drop forces at the centre. The small collider gives the inertia that those forces
	// turn; the drag stands for the air's and the runway's resistance.
	static GameObject PlaneBody(Vector3 position)
	{
		GameObject plane = Make("AIRPLANE", null, position);
		plane.layer = 2;
		string[] names = { "forceWingLeft", "forceWingRight", "forceTailLeft", "forceTailRight", "forceNoseLeft", "forceNoseRight",
			"forceNoseDown", "forceNoseUp", "forceThrust", "forceStraight", "forceDrop", "forceDrop2", "forceDrop3", "forceDrop4" };
		Vector3[] places = { new Vector3(-3, 0, 0), new Vector3(3, 0, 0), new Vector3(-1, 0, -3), new Vector3(1, 0, -3), new Vector3(-1, 0, 3),
			new Vector3(1, 0, 3), new Vector3(0, 0, 3), new Vector3(0, 0, 3), new Vector3(0, 0, 3) };
		for (int i = 0; i < names.Length; i++) Make(names[i], plane.transform, i < places.Length ? places[i] : Vector3.zero);
		Rigidbody body = plane.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.drag = 0.2f;
		plane.AddComponent<AudioSource>();
		plane.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
		return plane;
	}

	// The angle helpers that follow the plane, wired into its landing and its stall detection, which is on.
	static void AngleHelpers(Transform plane, LandingV2 landing, StallDetectionV2 stallDetection)
	{
		landing.landingHelper = Helper<LandingAngleHelper>("LandingAngleHelper", plane);
		stallDetection.steepAngleHelper = Helper<SteepAngleHelper>("SteepAngleHelper", plane);
		stallDetection.diveHelper = Helper<StallingAngleHelper>("StallingAngleHelper", plane);
		stallDetection.lowAngleHelper = Helper<StallingLowAngleHelper>("StallingLowAngleHelper", plane);
		Helper<ForwardAngleHelper>("ForwardAngleHelper", plane);
		stallDetection.activated = true;
	}

	// The AIRPLANE of the newer model: FlightControllerV2, its HUD FlightUI, the pause menu, the flight miles, the angle
	// helpers and the centre of its wheels.
	static FlightControllerV2 Airplane(Vector3 position)
	{
		GameObject plane = PlaneBody(position);
		Transform t = plane.transform;
		FlightControllerV2 fc = plane.AddComponent<FlightControllerV2>();
		FlightUI ui = plane.AddComponent<FlightUI>();
		PauseMenu pause = plane.AddComponent<PauseMenu>();
		plane.AddComponent<AchievementTracker>();
		fc.steering.centerOfWheels = Make("centerOfWheels", t, Vector3.zero).transform;
		AngleHelpers(t, fc.landing, fc.stallDetection);

		fc.ui.calibrationSkin = Skin("Calibration", 2);
		ui.uiSkin = Skin("FlightUI", 2);
		ui.bgBlack = Blank("bgBlack", 4, 4);
		ui.bgStrip = Blank("bgStrip", 4, 4);
		ui.pause = Blank("pause", 64, 48);
		UIButton[] buttons = { ui.cam, ui.map, ui.brakes, ui.gear };
		string[] labels = { "cam", "map", "brakes", "gear" };
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].off = Blank(labels[i] + "Off", 163, 48);
			buttons[i].on = Blank(labels[i] + "On", 163, 48);
		}
		pause.uiSkin = Skin("PauseMenu", 1);
		pause.black = Blank("black", 4, 4);
		Crashable(fc);
		Controls(fc, ui);
		return fc;
	}

	// A helper that follows the plane (its script detaches it at Start), made as the plane's child.
	static Transform Helper<T>(string name, Transform plane) where T : Component
	{
		GameObject helper = Make(name, plane, Vector3.zero);
		helper.AddComponent<T>();
		return helper.transform;
	}
}
