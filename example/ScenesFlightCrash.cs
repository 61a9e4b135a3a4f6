// What the flight scenes need for a crash: the explosion and splash prefabs that the flight models instantiate, the crash
// screen on "GUI", an obstacle to fly into and a car to hit; and what follows the plane in the world: its shadow, the sun
// and the map target.
using UnityEngine;

public static partial class Scenes
{
	// An explosion prefab: PlanePhysicsExplode over four pieces of the plane (wings, nose, tail) with rigidbodies and
	// colliders, which it throws out when it starts. Both flight models instantiate these.
	static GameObject ExplosionPrefab(string name)
	{
		GameObject explosion = Engine.Prefab(name);
		string[] pieces = { "Left Wing", "Right Wing", "Nose", "Tail" };
		Vector3[] places = { new Vector3(-3, 0, 0), new Vector3(3, 0, 0), new Vector3(0, 0, 3), new Vector3(0, 0, -3) };
		for (int i = 0; i < pieces.Length; i++)
		{
			GameObject piece = Make(pieces[i], explosion.transform, places[i]);
			piece.AddComponent<BoxCollider>();
			piece.AddComponent<Rigidbody>();
		}
		explosion.AddComponent<PlanePhysicsExplode>();
		return explosion;
	}

	// The plane's crash prefabs (the general explosion, one for each side it can hit, the splash for water) and its shadow,
	// sun and map target.
	static void Crashable(FlightControllerV2 fc)
	{
		fc.prefabs.explosion = ExplosionPrefab("Explosion");
		fc.prefabs.explosianFront = ExplosionPrefab("ExplosionFront");
		fc.prefabs.explosianBack = ExplosionPrefab("ExplosionBack");
		fc.prefabs.explosianLeft = ExplosionPrefab("ExplosionLeft");
		fc.prefabs.explosianRight = ExplosionPrefab("ExplosionRight");
		fc.prefabs.splash = Engine.Prefab("Splash");
		fc.prefabs.splash.AddComponent<ParticleSystem>();
		ShadowSunAndMapTarget(fc.transform);
	}

	// The shadow under the plane (its Start detaches it), the sun 1000 m above and 500 m behind the plane, which
	// PlaneLight switches on and PlaneLighting keeps there, and the map's target.
	static void ShadowSunAndMapTarget(Transform plane)
	{
		Make("MapTarget").AddComponent<MapTargetTracker>();

		GameObject sun = Make("Sun", null, plane.position + new Vector3(0, 1000, -500));
		sun.AddComponent<Light>().enabled = false;
		sun.AddComponent<PlaneLight>();
		sun.AddComponent<PlaneLighting>().target = plane;

		PlaneShadow shadow = Make("PlaneShadow", plane, new Vector3(0, -3, 0)).AddComponent<PlaneShadow>();
		shadow.theRenderer = Make("ShadowMesh", shadow.transform, new Vector3(0, -1, 0)).AddComponent<Renderer>();
		shadow.theRenderer.sharedMaterial = new Material();
		shadow.shadowTexture = Blank("shadow", 64, 64);
		shadow.reflectionTexture = Blank("reflection", 64, 64);
		shadow.swapTexturesOnWater = true;
	}

	// The crash screen on "GUI" (a tap after a crash loads level 4); on the runway 800 m ahead of the plane a parked van
	// (kinematic until a hit hands it to physics), which a plane that lifts off as the README's flights do passes over, and
	// the CarPhysics that pushes a hit car; beyond the lake past the runway's far end, an obstacle 2 km high, which the plane
	// climbing from a take-off meets.
	static void CrashSite()
	{
		GameObject.Find("GUI").AddComponent<Land_3>();

		GameObject van = Make("Van", null, new Vector3(0, 1, -2000));
		van.tag = "CarMesh";
		van.AddComponent<Renderer>();
		van.AddComponent<BoxCollider>().size = new Vector3(2, 2, 5);
		van.AddComponent<Rigidbody>().isKinematic = true;
		MovingCars driver = van.AddComponent<MovingCars>();
		driver.theRenderer = van.renderer;
		driver.theCollider = van.collider;
		Make("CarPhysics").AddComponent<CarPhysics>();

		GameObject obstacle = Make("Obstacle", null, new Vector3(0, 1000, 5150));
		obstacle.AddComponent<BoxCollider>().size = new Vector3(1000, 2000, 50);
	}
}
