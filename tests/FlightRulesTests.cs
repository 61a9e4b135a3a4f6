using UnityEngine;
using Xunit;

public class FlightRulesTests : SceneTest
{
	[Fact]
	public void PitchIsReducedByTheOverridersCurrentReduction()
	{
		FlightControllerV2 fc = new GameObject("AIRPLANE").AddComponent<FlightControllerV2>();
		fc.pitchOverrider.currentReduction = 75;
		Assert.Equal(10f, fc.ApplyPitchReduction(40), 3);
	}
}
