/*
 * Checks that a tap on the left or right half stores that plane and loads Instructions, and that a
 * tap in the first 1.5 seconds does nothing.
 */
using UnityEngine;
using Xunit;

public class PlaneSelectClassicTests : SceneTest
{
	[Theory]
	[InlineData(100, "Cessna")]
	[InlineData(700, "Challenger")]
	public void TheTouchedHalfOfTheScreenChoosesThePlane(float x, string plane)
	{
		Scenes.Load("PlaneSelectClassic");
		Engine.Frames(100);
		Tap(x, 300);
		Assert.Equal(plane, PlayerPrefs.GetString("PLANE"));
		Assert.Contains("level Instructions", log);
	}

	[Fact]
	public void ATouchInTheFirstSecondAndAHalfChoosesNothing()
	{
		Scenes.Load("PlaneSelectClassic");
		Engine.Frames(60);
		Tap(700, 300);
		Assert.False(PlayerPrefs.HasKey("PLANE"));
		Assert.Empty(log);
	}
}
