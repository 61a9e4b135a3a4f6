// The flight scenes' controls and sights: the flap pivots, the gear's animation, the rudder, the angle raise, the tires
// that bounce and smoke, FlightUI's countdown and waypoint arrows, a lake past the runway, and the seaplane scene
// "FlightWater".
using UnityEngine;

public static partial class Scenes
{
	// A seaplane afloat at the south end of a lake, nose along +z.
	public static void FlightWater()
	{
		Lake(new Vector3(0, 0, 0), 6000);
		FlightControllerV2 fc = Flyable(new Vector3(0, 1.55f, -2800));
		Transform t = fc.transform;
		fc.landing.landOnWater = true;
		fc.water.bobTransform = Make("Hull", t, Vector3.zero).transform;
		fc.prefabs.waterSFX = new ParticleSystem[] {
			Make("SprayLeft", t, new Vector3(-1.5f, -1.5f, 0)).AddComponent<ParticleSystem>(),
			Make("SprayRight", t, new Vector3(1.5f, -1.5f, 0)).AddComponent<ParticleSystem>() };
	}

	// A square box of water (tag "Water", Unity's layer 4 "Water", which neither of the plane's ray masks skips) whose
	// top centre is at the given point.
	static GameObject Lake(Vector3 top, float size)
	{
		GameObject lake = Make("Lake", null, top - new Vector3(0, 0.5f, 0));
		lake.tag = "Water";
		lake.layer = 4;
		lake.AddComponent<BoxCollider>().size = new Vector3(size, 1, size);
		return lake;
	}

	// The Flight scene's sights: a lake beyond the runway's north end, 3 m below it, and the map's waypoint, which FlightUI's
	// navigation points to.
	static void FlightSights()
	{
		Lake(new Vector3(0, -3, 4000), 2000);
		FlightUI ui = GameObject.Find("AIRPLANE").GetComponent<FlightUI>();
		ui.navigation.enable = true;
		ui.navigation.wayPoint = GameObject.Find("Waypoint").transform;
		ui.navigation.wayPointLabel = "Waypoint";
		ui.navigation.leftArrow = Blank("leftArrow", 64, 64);
		ui.navigation.rightArrow = Blank("rightArrow", 64, 64);
		ui.navigation.downArrow = Blank("downArrow", 64, 64);
	}

	// The plane's moving parts and its HUD's countdown. The flaps hinge down 30 degrees (their on rotation) from level
	// (off); the gear's animation holds its three clips; the rudder turns about its y axis; "Body" is the angle raise's
	// transform; the tires, under the centre, play the bumps and smoke at a bounce. The countdown runs 5 minutes, then
	// blows the plane up and makes a "Time Up".
	static void Controls(FlightControllerV2 fc, FlightUI ui)
	{
		Transform t = fc.transform;
		FlapSetupV2 flaps = fc.gearsAndFlaps.flapSetup;
		flaps.active = true;
		flaps.pivotL = Make("FlapPivotL", t, new Vector3(-2, 0, -0.5f)).transform;
		flaps.pivotR = Make("FlapPivotR", t, new Vector3(2, 0, -0.5f)).transform;
		flaps.onRotationL = flaps.onRotationR = Quaternion.Euler(-30, 0, 0);
		flaps.offRotationL = flaps.offRotationR = Quaternion.identity;

		GearSetupV2 gear = fc.gearsAndFlaps.gearSetup;
		gear.active = true;
		gear.animation = Make("Gear", t, new Vector3(0, -1, 0)).AddComponent<Animation>();
		foreach (string clip in new string[] { "Wheels In", "Wheels Out", "Wheels Out Static" }) gear.animation.AddClip(new AnimationClip(), clip);

		Make("Rudder", t, new Vector3(0, 1, -3)).AddComponent<RudderMovement>().useYaxis = true;

		fc.angleRaise.apply = true;
		fc.angleRaise.trans = Make("Body", t, Vector3.zero).transform;

		Transform tires = Make("Tires", t, new Vector3(0, -1.5f, 0)).transform;
		fc.bouncing.audio = tires.gameObject.AddComponent<AudioSource>();
		fc.bouncing.clips = new AudioClip[] { new AudioClip(), new AudioClip() };
		fc.bouncing.clips[0].name = "Bump 1";
		fc.bouncing.clips[1].name = "Bump 2";
		fc.prefabs.tireSmoke = Engine.Prefab("TireSmoke");
		fc.prefabs.tireSmoke.AddComponent<ParticleSystem>();
		fc.prefabs.tireLocations = new Transform[] { Make("TireLeft", tires, new Vector3(-1.5f, 0, 0)).transform,
			Make("TireRight", tires, new Vector3(1.5f, 0, 0)).transform, Make("TireNose", tires, new Vector3(0, 0, 2.5f)).transform };

		ui.countdown.enable = true;
		ui.countdown.timer = 300;
		ui.countdown.blowUpPlaneWhenOnZero = true;
		ui.countdown.createWhenOnZero = Engine.Prefab("Time Up");
	}
}
