// A fresh engine for each test, its log captured, and levels loaded through the example's scenes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test resets the shared static Engine, so the assembly runs tests one at a time.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly List<string> log = new List<string>();

	protected SceneTest()
	{
		Engine.Reset();
		Engine.Log += log.Add;
		// Levels are logged and then really loaded, so a test can assert both.
		Engine.LevelLoaded = level =>
		{
			log.Add("level " + level);
			Scenes.Load(level);
		};
	}

	/// <summary>
	/// Detaches this test's list from the static log event.
	/// </summary>
	public void Dispose() { Engine.Log -= log.Add; }

	// For each angle between the nose and the flight path (pitched up, flying north at that speed), the flight model's wing
	// friction after two frames is 0.1 plus the angle's sine.
	protected static void AssertWingFrictionFollowsTheSine(MonoBehaviour flightModel, float speed)
	{
		FieldInfo friction = flightModel.GetType().GetField("wingFriction", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (float angle in new[] { 0f, 5, 10, 20, 40 })
		{
			// A negative x angle pitches the nose up. At 20 degrees the expected friction is 0.1 +
			// 0.342 = 0.442, within 0.02.
			flightModel.transform.rotation = Quaternion.Euler(-angle, 0, 0);
			flightModel.rigidbody.velocity = new Vector3(0, 0, speed);
			Engine.Frames(2);
			Assert.Equal(0.1f + Mathf.Sin(angle * Mathf.Deg2Rad), (float)friction.GetValue(flightModel), 0.02f);
		}
	}

	// A press and release at a screen point, a frame each.
	protected static void Tap(float x, float y)
	{
		Engine.Touch(x, y);
		Engine.Frame();
		Engine.Release();
		// A frame after the release, so it is handled before the caller asserts.
		Engine.Frame();
	}
}
