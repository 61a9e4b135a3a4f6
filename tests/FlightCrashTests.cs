/*
 * Checks how FlightControllerV2 crashes in the Flight scene: flying into the obstacle, the explode
 * message, the crash screen and restart, a car struck on the runway, an explosion on its own, the
 * choice of explosion prefab, and repeated crashes. Moving loads and calibrates the scene, then
 * sets the plane's place, mode, speed and velocity before any frame runs. The tests then step
 * frames and read log, scene objects and the rigidbodies of the thrown pieces.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The crash in the scene "Flight": the obstacle's near face at z 5125, the van on the runway at z -2000.
public class FlightCrashTests : SceneTest
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	// The calibrated plane, put at that place and moving along +z at that speed (m/s), in that game mode.
	static FlightControllerV2 Moving(Vector3 place, float velocity, GameMode mode)
	{
		Scenes.Load("Flight");
		Tap(477, 250);
		FlightControllerV2 fc = Find("AIRPLANE").GetComponent<FlightControllerV2>();
		fc.transform.position = place;
		fc.gameMode = mode;
		fc.speed.current = fc.speed.uiCurrent = 600;
		fc.rigidbody.velocity = new Vector3(0, 0, velocity);
		return fc;
	}

	[Fact]
	public void FlyingIntoTheObstacleBlowsThePlaneUpOnceThrowingItsPiecesOutAndTheWorldGoesOnWithoutIt()
	{
		// 95 m short of the obstacle's face at 60 m/s, the plane reaches it in about 1.6 s.
		FlightControllerV2 fc = Moving(new Vector3(0, 300, 5030), 60, GameMode.Flying);
		fc.ui.vSliderPercentage = 60;
		Vector3 velocity = Vector3.zero;
		// fc turns false once Unity destroys the plane, so velocity keeps the plane's velocity
		// from its last frame.
		for (int i = 0; i < 120 && fc; i++)
		{
			velocity = fc.rigidbody.velocity;
			Engine.Frame();
		}
		Assert.Single(log, l => l.StartsWith("Crashed! Because: front  -  GameMode: Flying"));
		Transform explosion = Find("ExplosionFront(Clone)").transform;
		Vector3 camera = Find("CameraParent").transform.position;
		// The front explosion spawns within 10 of the obstacle's face and near the camera parent,
		// which then stays put.
		Assert.InRange(Vector3.Distance(explosion.position, camera), 0.1f, 2);
		Assert.InRange(5125 - explosion.position.z, 0, 10);
		Assert.Null(Find("AIRPLANE"));
		Engine.Frames(8);
		Assert.Equal(0.6f, Time.timeScale);
		Assert.Contains("Using Plane's Original Velocity For Explosian!", log);
		Assert.All(new[] { "Left Wing", "Right Wing", "Nose", "Tail" }, n => Assert.Null(Find(n).transform.parent));
		// Subtracting the plane's last velocity leaves each piece's own push: the wings fly
		// outwards along x and the nose moves ahead of the tail, each piece rising 5 to 20.
		Vector3[] push = new[] { "Left Wing", "Right Wing", "Nose", "Tail" }.Select(n => Find(n).rigidbody.velocity - velocity).ToArray();
		Assert.True(push[0].x < -1 && push[1].x > 1 && push[2].z - push[3].z > 2, string.Join(" ", push));
		Assert.All(push, p => Assert.InRange(p.y, 5, 20));
		Assert.Equal(camera, Find("CameraParent").transform.position);
		// The shadow hides and the helpers that need the plane go; the others stay.
		Assert.False(Find("ShadowMesh").renderer.enabled);
		Assert.Null(Find("StallingAngleHelper"));
		Assert.Null(Find("MapTarget"));
		Assert.NotNull(Find("ForwardAngleHelper"));
	}

	[Fact]
	public void AfterACrashTheScreenSaysSoAndATapLoadsLevel4()
	{
		Scenes.Load("Flight");
		Engine.Frame();
		Find("AIRPLANE").SendMessage("explode");
		Engine.Frames(30);
		// The message is the only item drawn, and the restart waits for a touch before loading
		// level 4.
		Assert.Equal("You Crashed!! Tap the screen to restart.", Engine.Drawn.Single().text);
		Assert.DoesNotContain("level 4", log);
		Engine.Touch(480, 320);
		Engine.Frame();
		Assert.Equal("level 4", log.Last());
	}

	[Fact]
	public void AnExplodeMessageBlowsThePlaneUpInFlightAsRemote()
	{
		FlightControllerV2 fc = Moving(new Vector3(0, 300, 0), 60, GameMode.Flying);
		Engine.Frame();
		fc.SendMessage("explode");
		Assert.Equal("Crashed! Because: Remote  -  GameMode: Flying", log.Last());
		// explode keeps the spawned prefab in prefabs.loaded. That prefab takes the plane's
		// velocity, as the later log line confirms.
		Assert.Equal("Explosion(Clone)", fc.prefabs.loaded.name);
		Assert.Equal(fc.rigidbody.velocity, fc.prefabs.loaded.GetComponent<PlanePhysicsExplode>().velocity);
		Engine.Frames(2);
		Assert.Null(Find("AIRPLANE"));
		Assert.Contains("Using Plane's Original Velocity For Explosian!", log);
		Assert.Equal("You Crashed!! Tap the screen to restart.", Engine.Drawn.Single().text);
	}

	[Fact]
	public void TheNoseMeetingACarPushesItAlongTheHeadingForTenStepsWithoutAnExplosion()
	{
		// Landed at 50 m/s and 30 m behind the van, the plane meets it within 60 frames.
		FlightControllerV2 fc = Moving(new Vector3(0, 1.55f, -2030), 50, GameMode.Landed);
		GameObject van = Find("Van");
		Engine.Frames(60);
		Assert.Contains("Hit Car Mesh!", log);
		Assert.False(van.GetComponent<MovingCars>().enabled);
		Assert.False(van.rigidbody.isKinematic);
		string[] pushes = log.Where(l => l.StartsWith("CAR PHYSICS")).ToArray();
		// The last ten CAR PHYSICS lines count the repeated force down from 10 to 1.
		Assert.Equal(Enumerable.Range(1, 10).Reverse().Select(n => "CAR PHYSICS - Repeating Force: " + n), pushes.Skip(pushes.Length - 10));
		Assert.True(van.transform.position.z > -2000 && van.rigidbody.velocity.z > 5, van.transform.position + " " + van.rigidbody.velocity);
		Assert.True(fc);
		Assert.DoesNotContain(log, l => l.StartsWith("Crashed!"));
	}

	[Fact]
	public void AnExplosionWithoutVelocityPushesEveryRigidbodyInItsRadiusOutwards()
	{
		Scenes.Load("Flight");
		Engine.Frame();
		GameObject van = Find("Van");
		Destruction.Car(van.transform);
		GameObject prefab = Find("AIRPLANE").GetComponent<FlightControllerV2>().prefabs.explosion;
		// The explosion is placed 10 to the van's +x side, so the van is pushed towards -x and
		// upwards.
		Object.Instantiate(prefab, van.transform.position + new Vector3(10, 0, 0), Quaternion.identity);
		Engine.Frames(8);
		Assert.Contains("Using explosive velocity!", log);
		Assert.True(van.rigidbody.velocity.x < -1 && van.rigidbody.velocity.y > 1, van.rigidbody.velocity.ToString());
		Vector3[] push = new[] { "Left Wing", "Right Wing", "Nose", "Tail" }.Select(n => Find(n).rigidbody.velocity).ToArray();
		// With no velocity to carry, the pieces spread from the centre alone: the wings out along
		// x, the nose forward and the tail back.
		Assert.True(push[0].x < -1 && push[1].x > 1 && push[2].z > 1 && push[3].z < -1, string.Join(" ", push));
		Assert.Equal(Vector3.zero, Find("AIRPLANE").rigidbody.velocity);
	}

	// The sided prefabs for front, back, left and right hits (the general one where a side has none), the splash for water.
	[Theory]
	[InlineData("front", false, false, "ExplosionFront")]
	[InlineData("back", false, false, "ExplosionBack")]
	[InlineData("left", false, false, "ExplosionLeft")]
	[InlineData("right", false, false, "ExplosionRight")]
	[InlineData("right", false, true, "Explosion")]
	[InlineData("top", false, false, "Explosion")]
	[InlineData("front", true, false, "Splash")]
	public void ExplodeChoosesThePrefabBySideAndWater(string place, bool hitWater, bool noSidedPrefab, string prefab)
	{
		Scenes.Load("Flight");
		Engine.Frame();
		FlightControllerV2 fc = Find("AIRPLANE").GetComponent<FlightControllerV2>();
		// Clearing explosianRight makes a right hit fall back to the general Explosion. A top hit
		// also gets the general one, and hitWater picks Splash whatever the side.
		if (noSidedPrefab) fc.prefabs.explosianRight = null;
		fc.explode(place, hitWater);
		Assert.Equal(prefab + "(Clone)", fc.prefabs.loaded.name);
		// Each prefab spawns at the plane's position.
		Assert.Equal(fc.transform.position, fc.prefabs.loaded.transform.position);
	}

	[Fact]
	public void ASecondCrashInstantiatesNothing()
	{
		Scenes.Load("Flight");
		Engine.Frame();
		FlightControllerV2 fc = Find("AIRPLANE").GetComponent<FlightControllerV2>();
		int objects = Engine.SceneObjects().Count;
		// Only the first of the three explode calls adds objects, five of them, and logs a crash.
		fc.explode("front", false);
		fc.explode("left", false);
		fc.explode();
		Assert.Equal(objects + 5, Engine.SceneObjects().Count);
		Assert.Single(log, l => l.StartsWith("Crashed!"));
	}
}
