using System.Reflection;
using ResultScenes;
using UnityEngine;
using Xunit;

public class ResultScenesTests
{
	static void Run(int score)
	{
		((System.Action)typeof(Actor).GetField("InitRunEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
		Profile.Instance.CurrentScore = score;
		Profile.Instance.GameOver();
	}

	[Fact]
	public void NewHighScoreScene_OnlyWhenARunBeatsAnEarlierTopScore_NotForADeniedOutfit()
	{
		TestScene.New();
		NewHighScoreResultSceneCondition condition = null;
		EngineHost.Build(() =>
		{
			condition = new GameObject("NewHighScore").AddComponent<NewHighScoreResultSceneCondition>();
			TestScene.Set(condition, "deniedOutfits", new[] { GunID.Chicken });
		});

		Run(300);
		Assert.Equal(300, Profile.Instance.TopScore);
		Assert.False(condition.CanBeShown);
		Run(200);
		Assert.False(condition.CanBeShown);
		Run(400);
		Assert.True(condition.CanBeShown);

		TestScene.Set(GunViewController.Instance, "currentGunID", GunID.Chicken);
		Assert.False(condition.CanBeShown);
	}
}
