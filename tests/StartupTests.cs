/*
 * Checks two startup behaviours after a short fresh start: saving a high score keeps the larger
 * value, and loading a scene passes through Loading before the target while ConstantObj survives.
 */
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void LocalBestsKeepOnlyHigherScores()
	{
		Game.Start(0.1f);
		ConstantObj.Instance.SaveHighScoreZombiesKilled(12);
		// Saving 5 after 12, and 299 after 300, must leave 12 and 300 stored.
		ConstantObj.Instance.SaveHighScoreZombiesKilled(5);
		ConstantObj.Instance.SaveHighScoreDistanceTravelled(300);
		ConstantObj.Instance.SaveHighScoreDistanceTravelled(299);
		Assert.Equal(12, ConstantObj.Instance.GetHighScoreZombiesKilled());
		Assert.Equal(300, ConstantObj.Instance.GetHighScoreDistanceTravelled());
	}

	[Fact]
	public void LoadScenePassesTheLoadingSceneAndEndsInTheTarget()
	{
		Game.Start(0.1f);
		ConstantObj.Instance.LoadScene("Menu");
		Engine.Step(Host.FrameTime);
		Assert.Equal("Loading", Application.loadedLevelName);
		Engine.Run(1.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.NotNull(ConstantObj.Instance);
	}
}
