/*
 * Scene tests for the City level's distance-based optimizers and plane followers. xUnit makes a
 * new instance for each test, so the constructor gives every test a freshly loaded City scene.
 * Each test moves the scene forward with Engine.Frame or Engine.Frames, then reads which named
 * objects are active, drawn or collidable. Building, car, route and prop controllers are checked
 * for switching objects on and off as the camera moves, for wrapping their loopers, and for the
 * settings that change how they work. The Windmill's MegaModifyObject, the helpers and sun that
 * follow the plane, and the plane's shadow are checked as well.
 */
using UnityEngine;
using Xunit;

// The City scene: the AIRPLANE flies north at 80 m/s from (0, 300, 0), the camera following it.
public class CityTests : SceneTest
{
	public CityTests() { Scenes.Load("City"); }

	static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// GameObject.Find returns only active objects, so this search over all scene objects is the
	/// one that can still reach a building, car or route the controllers have switched off.
	/// </summary>
	static GameObject Any(string name) { return Engine.SceneObjects().Find(o => o.name == name); }
	static bool Active(string name) { return Any(name).activeInHierarchy; }
	static bool Shown(string name) { return Any(name).renderer.enabled; }
	static Vector3 Plane() { return Find("AIRPLANE").transform.position; }

	// What a crash does to the world (FlightControllerV2.explode; FlightCrashTests crash in "Flight"): the plane goes, its
	// shadow hides, an explosion comes.
	static void Crash()
	{
		PlaneShadow.hide = true;
		CameraController.Crash();
		Object.Destroy(Find("AIRPLANE"));
		new GameObject("Explosion").AddComponent<PlanePhysicsExplode>();
	}

	[Fact]
	public void BuildingsWithinTheThresholdAreActiveAsTheCameraMovesAndACrashShrinksIt()
	{
		Engine.Frame();
		// The first frame already runs the controller: three buildings lie within the threshold of
		// the starting camera, and Building Far does not.
		Assert.Contains("activated 3 buildings", log);
		Assert.True(Active("Building Near"));
		Assert.False(Active("Building Far"));
		Assert.True(Active("Building Behind"));
		Engine.Frames(600);
		Assert.True(Active("Building Far"));
		Assert.False(Active("Building Behind"));
		Assert.True(Active("Building West"));
		// Once the AIRPLANE is gone, two frames are enough for Building West to switch off while
		// Building Near stays on, which is the shrunken threshold the test name refers to.
		Crash();
		Engine.Frames(2);
		Assert.False(Active("Building West"));
		Assert.True(Active("Building Near"));
	}

	[Fact]
	public void WithCameraLayersTheCameraCullsByLayerAndTheControllerGoes()
	{
		Find("Buildings").GetComponent<BuildingOptimizationController>().useCameraLayers = true;
		Engine.Frame();
		float[] expected = new float[32];
		// Every layer gets the 4450 m cull distance, the same value read back from
		// distanceThreshold in the props test. Only layers 12 to 15 get their own distances.
		for (int i = 0; i < 32; i++) expected[i] = 4450;
		expected[12] = 15000; expected[13] = 10000; expected[14] = 4000; expected[15] = 10000;
		Assert.Equal(expected, Camera.main.layerCullDistances);
		Assert.Null(Find("Buildings").GetComponent<BuildingOptimizationController>());
		Assert.True(Active("Building Far"));
	}

	[Fact]
	public void WithCameraLayersButNoCameraOnTheMainCameraTheLooperTakesOver()
	{
		BuildingOptimizationController boc = Find("Buildings").GetComponent<BuildingOptimizationController>();
		boc.useCameraLayers = true;
		// The controller is disabled for the first frame so it cannot act while the main camera
		// still has its Camera. It is enabled again only after Destroy has removed that component.
		boc.enabled = false;
		Object.Destroy(Camera.main);
		Engine.Frame();
		boc.enabled = true;
		Engine.Frame();
		Assert.True(Active("Building Near"));
		Engine.Frames(600);
		Assert.True(Active("Building Far"));
	}

	[Fact]
	public void CarsWithinTheThresholdAreDrawnAndSolidOneAPhysicsStep()
	{
		Engine.Frames(2);
		Assert.True(Shown("Car Near") && Find("Car Near").collider.enabled);
		Assert.True(Shown("Car Far"));
		Engine.Frame();
		// One more frame hides Car Far and disables its collider, but it stays active: this mode
		// turns off drawing and collision rather than the whole object.
		Assert.False(Shown("Car Far") || Find("Car Far").collider.enabled);
		Assert.True(Active("Car Far"));
		Engine.Frames(600);
		Assert.True(Shown("Car Far") && Find("Car Far").collider.enabled);
	}

	[Fact]
	public void WithSeveralCarsAStepWholeCarsAreDeactivated()
	{
		Find("Traffic").GetComponent<CarOptimizationController>().carsPerFrame = 2;
		Engine.Frames(2);
		// With two cars handled per step, Car Far is deactivated as a whole, while its renderer is
		// still enabled.
		Assert.False(Active("Car Far"));
		Assert.True(Active("Car Near"));
		Assert.True(Shown("Car Far"));
	}

	[Fact]
	public void TheOriginalCarMethodRunsEveryLoopAfterHowManySeconds()
	{
		Find("Traffic").GetComponent<CarOptimizationController>().useLooperMethod = false;
		Engine.Frames(2);
		Assert.False(Shown("Car Far"));
		Assert.True(Shown("Car Near"));
		Engine.Frames(448);
		// After 450 frames Car Far is within 1000 m yet still hidden, and it only appears 60
		// frames later. So this method checks cars at intervals, not every frame.
		Assert.True(Vector3.Distance(Find("Car Far").transform.position, Camera.main.transform.position) < 1000);
		Assert.False(Shown("Car Far"));
		Engine.Frames(60);
		Assert.True(Shown("Car Far"));
	}

	[Fact]
	public void RoutesWithinTheThresholdAndTheirBonusAreActive()
	{
		Engine.Frames(4);
		Assert.True(Active("Route Near"));
		Assert.False(Active("Route Far"));
		Assert.True(Active("Route Bonus"));
		Engine.Frames(300);
		// The bonus route stays on at first but is off after 300 more frames.
		Assert.False(Active("Route Bonus"));
	}

	[Fact]
	public void SmallPropsStartHiddenAndShowWithinTheThresholdAFewAFrame()
	{
		Find("Props").GetComponent<SmallPropOptimizationController>().propsPerFrame = 1;
		Engine.Frame();
		Assert.True(Shown("Prop Near"));
		// With one prop handled a frame, the first frame shows Prop Near but has not reached Prop
		// Bench yet.
		Assert.False(Shown("Prop Bench"));
		Engine.Frames(2);
		Assert.True(Shown("Prop Bench"));
		Assert.False(Shown("Prop Far"));
		Engine.Frames(600);
		Assert.True(Shown("Prop Far"));
		SmallPropOptimizationController.SetDistance(500);
		Engine.Frames(3);
		Assert.False(Shown("Prop Near"));
		// SetDistance(500) hides Prop Near within three frames, and the buildings' threshold stays
		// at 4450, so the call affects the props alone.
		Assert.Equal(4450, Find("Buildings").GetComponent<BuildingOptimizationController>().distanceThreshold);
	}

	[Fact]
	public void TheMegaModifierRunsOnlyWhileThePlaneIsNearAtEachCheck()
	{
		MegaModifyObject mega = Find("Windmill").GetComponent<MegaModifyObject>();
		Engine.Frames(390);
		Assert.True(Vector3.Distance(mega.transform.position, Plane()) < 500);
		// After 390 frames the plane is already within 500 m, yet the modifier is still off. It is
		// turned on only by the next check, within 30 frames, and turned off again once the plane
		// has flown on.
		Assert.False(mega.enabled);
		Engine.Frames(30);
		Assert.True(mega.enabled);
		Engine.Frames(600);
		Assert.False(mega.enabled);
	}

	[Fact]
	public void FollowersKeepToThePlaneWithTheirOwnRotations()
	{
		Engine.Frames(60);
		Vector3 plane = Plane();
		string[] helpers = { "ForwardAngleHelper", "LandingAngleHelper", "SteepAngleHelper", "StallingAngleHelper", "StallingLowAngleHelper", "MapTarget" };
		Vector3[] angles = { new Vector3(0, 10, 12), new Vector3(0, 10, 0), Vector3.zero, new Vector3(-90, 10, 0), new Vector3(90, 10, 0), Vector3.zero };
		for (int i = 0; i < helpers.Length; i++)
		{
			Transform t = Find(helpers[i]).transform;
			// Only SteepAngleHelper (i == 2) sits 10 m above the plane. The others share its
			// position, and each keeps its own fixed rotation from angles.
			Assert.True(Vector3.Distance(plane + (i == 2 ? new Vector3(0, 10, 0) : Vector3.zero), t.position) < 0.001f, helpers[i]);
			Assert.True(Quaternion.Angle(Quaternion.Euler(angles[i]), t.rotation) < 0.01f, helpers[i] + " " + t.eulerAngles);
		}
		GameObject sun = Find("Sun");
		Assert.True(Vector3.Distance(new Vector3(0, 1000, -500), sun.transform.position - plane) < 0.001f);
		Assert.True(sun.light.enabled);
		// The sun keeps a fixed (0, 1000, -500) offset from the plane with its light on, and the
		// PlaneLight component is gone by this point.
		Assert.Null(sun.GetComponent<PlaneLight>());
	}

	[Fact]
	public void TheShadowLiesUnderThePlaneBelow700MetresReflectedOverWater()
	{
		Renderer shadow = Find("ShadowMesh").renderer;
		Engine.Frames(5);
		Transform t = Find("PlaneShadow").transform;
		Assert.True(shadow.enabled);
		// After five frames the shadow lies 0.2 m up under the plane, turned to the same yaw of 10
		// degrees as the helpers, and uses the shadow texture.
		Assert.Equal(0.2f, t.position.y, 3);
		Assert.True(Mathf.Abs(t.position.z - Plane().z) < 2);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 10, 0), t.rotation) < 0.01f);
		Assert.Equal("shadow", shadow.material.mainTexture.name);
		Engine.Frames(420);
		// 420 frames later it lies at 1.3 m with the reflection texture.
		Assert.Equal(1.3f, t.position.y, 3);
		Assert.Equal("reflection", shadow.material.mainTexture.name);
		// Heights of 701 and 699 sit on either side of the 700 m limit: the shadow hides above it
		// and shows again below it.
		Find("AIRPLANE").transform.position = new Vector3(0, 701, 600);
		Engine.Frames(2);
		Assert.False(shadow.enabled);
		Find("AIRPLANE").transform.position = new Vector3(0, 699, 600);
		Engine.Frames(2);
		Assert.True(shadow.enabled);
	}

	// The loopers wrap at the end of their lists: 4 buildings 3 a frame, 3 props 10 a frame, 2 cars and 3 routes one a step.
	[Theory]
	[InlineData("Buildings", "BuildingOptimizationController", 2, 2)]
	[InlineData("Props", "SmallPropOptimizationController", 1, 1)]
	[InlineData("Traffic", "CarOptimizationController", 4, 1)]
	[InlineData("Routes", "RouteOptimizationController", 5, 1)]
	public void TheLoopersWrapAtTheEndOfTheirLists(string owner, string controller, int frames, int looper)
	{
		Engine.Frames(frames);
		Component c = Find(owner).GetComponent(controller);
		// Assuming each looper starts at 0: Buildings visit 2 × 3 = 6 entries and 6 mod 4 = 2;
		// Props visit 1 × 10 = 10 entries and 10 mod 3 = 1.
		Assert.Equal(looper, c.GetType().GetField("looper").GetValue(c));
		// Wrapping must not index past the end of a list, so no exception may appear in the log.
		Assert.DoesNotContain(log, line => line.Contains("Exception"));
	}

	// Route Far is about 3160 m from the camera: the threshold (2000) plus its bonusDistance decides.
	[Theory]
	[InlineData(1000, false)]
	[InlineData(1300, true)]
	public void ARoutesBonusDistanceWidensItsThreshold(float bonus, bool active)
	{
		Find("Route Far").GetComponent<Route>().bonusDistance = bonus;
		Engine.Frames(4);
		// Route Far is about 3160 m away. With a bonus of 1000 the reach is 2000 + 1000 = 3000,
		// too short. With a bonus of 1300 it is 3300, so the route is active.
		Assert.Equal(active, Active("Route Far"));
	}
}
