// The city's world scripts: the optimisers that keep it cheap to draw and the helpers that follow the plane.
using UnityEngine;

public static partial class Scenes
{
	// An object with a renderer (and a collider if asked), tagged.
	static GameObject Thing(string name, Transform parent, Vector3 position, string tag, bool collider)
	{
		GameObject go = Make(name, parent, position);
		go.tag = tag;
		go.AddComponent<Renderer>();
		if (collider) go.AddComponent<BoxCollider>();
		return go;
	}

	// A box collider of that size, the middle of its top face at top.
	static GameObject Slab(string name, Vector3 top, Vector3 size, string tag)
	{
		GameObject go = Make(name, null, top - new Vector3(0, size.y / 2, 0));
		go.transform.localScale = size;
		go.tag = tag;
		go.AddComponent<BoxCollider>();
		return go;
	}

	// The AIRPLANE crosses the city northwards at 300 m and a steady 80 m/s (a rigidbody without gravity stands in for a flight
	// model), nose 8 degrees up, banked 12 degrees and crabbed 10 degrees into the wind; the camera follows it. The ground
	// (top at 0) has a river ("WaterTop", top at 1) from z 400 to 800.
	public static void City()
	{
		GameObject plane = Make("AIRPLANE", null, new Vector3(0, 300, 0));
		plane.transform.rotation = Quaternion.Euler(-8, 10, 12);
		Rigidbody body = plane.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(0, 0, 80);
		GameObject cameraParent = Make("CameraParent", null, plane.transform.position);
		cameraParent.AddComponent<CameraController>();
		MainCamera(cameraParent.transform, new Vector3(0, 5, -20));

		Slab("Ground", Vector3.zero, new Vector3(40000, 1, 40000), "Untagged");
		Slab("River", new Vector3(0, 1, 600), new Vector3(40000, 1, 400), "WaterTop");

		GameObject buildings = Make("Buildings");
		buildings.AddComponent<BuildingOptimizationController>().useCameraLayers = false;
		Make("Building Near", buildings.transform, new Vector3(200, 0, 300));
		Make("Building Far", buildings.transform, new Vector3(300, 0, 5000));
		Make("Building Behind", buildings.transform, new Vector3(-300, 0, -4000));
		Make("Building West", buildings.transform, new Vector3(-3000, 0, 0));

		GameObject traffic = Make("Traffic");
		traffic.AddComponent<CarOptimizationController>();
		foreach (GameObject car in new[] { Thing("Car Near", traffic.transform, new Vector3(50, 0, 200), "Car", true), Thing("Car Far", traffic.transform, new Vector3(50, 0, 1500), "Car", true) })
		{
			MovingCars moving = car.AddComponent<MovingCars>();
			moving.theRenderer = car.renderer;
			moving.theCollider = car.collider;
		}

		GameObject routes = Make("Routes");
		routes.AddComponent<RouteOptimizationController>();
		Make("Route Near", routes.transform, new Vector3(0, 0, 1000)).AddComponent<Route>();
		Make("Route Far", routes.transform, new Vector3(1000, 0, -3000)).AddComponent<Route>();
		Make("Route Bonus", routes.transform, new Vector3(-1000, 0, -3000)).AddComponent<Route>().bonusDistance = 1500;

		GameObject props = Make("Props");
		props.AddComponent<SmallPropOptimizationController>();
		Thing("Prop Near", props.transform, new Vector3(20, 0, 100), "SmallProps", false);
		Thing("Prop Far", props.transform, new Vector3(20, 0, 2600), "SmallProps", false);
		Thing("Prop Bench", props.transform, new Vector3(-20, 0, -50), "SmallProps", false);

		GameObject windmill = Make("Windmill", null, new Vector3(60, 0, 900));
		windmill.AddComponent<MegaModifyObject>();
		windmill.AddComponent<MegaOptimiser>();

		Make("ForwardAngleHelper", plane.transform, Vector3.zero).AddComponent<ForwardAngleHelper>();
		Make("LandingAngleHelper", plane.transform, Vector3.zero).AddComponent<LandingAngleHelper>();
		Make("SteepAngleHelper", plane.transform, Vector3.zero).AddComponent<SteepAngleHelper>();
		Make("StallingAngleHelper", plane.transform, Vector3.zero).AddComponent<StallingAngleHelper>();
		Make("StallingLowAngleHelper", plane.transform, Vector3.zero).AddComponent<StallingLowAngleHelper>();
		ShadowSunAndMapTarget(plane.transform);
	}
}
