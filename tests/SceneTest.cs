// A fresh engine for each test, its log captured, and levels loaded through the example's scenes.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	protected readonly List<string> log = new List<string>();

	protected SceneTest()
	{
		Engine.Reset();
		Engine.Log += log.Add;
		Engine.LevelLoaded = level =>
		{
			log.Add("level " + level);
			Scenes.Load(level);
		};
	}

	public void Dispose() { Engine.Log -= log.Add; }

	// A press and release at a screen point, a frame each.
	protected static void Tap(float x, float y)
	{
		Engine.Touch(x, y);
		Engine.Frame();
		Engine.Release();
		Engine.Frame();
	}
}
