using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResultRewardsTests
{
	[Fact]
	public void TutorialReward_DefaultsToTenGemsFromTheNodeTable_CollectingAddsThem()
	{
		TestScene.New();
		TutorialReward tutorial = null;
		EngineHost.Build(() =>
		{
			TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
			TestScene.Set(parser, "nodeRewardsData", new TextAsset(
				"Tutorial_Coins,\"{\"\"type\"\":\"\"Coins\"\",\"\"amount\"\":5}\"\n" +
				"Tutorial_Gems,\"{\"\"type\"\":\"\"Gems\"\",\"\"amount\"\":3,\"\"icon\"\":\"\"gem\"\"}\"\n"));
			tutorial = new GameObject("TutorialReward").AddComponent<TutorialReward>();
		});
		EngineHost.RunFrames(1);

		GemsReward reward = Assert.IsType<GemsReward>(tutorial.ActiveReward);
		Assert.Equal(10, reward.Amount);
		Assert.Equal("gem", reward.RewardSprite);
		Assert.Equal("+ 10", reward.RewardDescription);
		int gems = Profile.Instance.Gems;
		reward.CollectReward();
		Assert.Equal(gems + 10, Profile.Instance.Gems);

		NodeReward coins = GUILevelEntryNew.GenerateRewardForNode(new CompleteNodeRewardData { type = NodeRewardType.Coins, amount = 40 });
		int before = Profile.Instance.Coins;
		coins.CollectReward();
		Assert.Equal("+ 40", coins.RewardDescription);
		Assert.Equal(before + 40, Profile.Instance.Coins);
	}

	[Fact]
	public void RateMe_ShowsOnceAtAListedRun_SavesWhatWasShown_NeverAfterAReview()
	{
		TestScene.New();
		Profile.Instance.FirstLaunchState = FirstLaunchStates.RateMe;
		RateMeManager rate = NewRateMe();
		EngineHost.RunFrames(1);

		rate.IncreaseSuccessfulRuns();
		Assert.False(rate.CheckSuccessfulRuns());
		rate.IncreaseSuccessfulRuns();
		rate.IncreaseSuccessfulRuns();
		Assert.Equal(2, PlayerPrefs.GetInt("successfulRuns"));
		Assert.True(rate.CheckSuccessfulRuns());
		Assert.False(rate.CheckSuccessfulRuns());
		Assert.Equal("{\"2\":true}", PlayerPrefs.GetString("ratedOnRuns"));

		EngineHost.Reset();
		rate = NewRateMe();
		EngineHost.RunFrames(1);
		Assert.False(rate.CheckSuccessfulRuns());
		rate.IncreaseSuccessfulRuns();
		rate.IncreaseSuccessfulRuns();
		rate.IncreaseSuccessfulRuns();
		Assert.Equal(4, PlayerPrefs.GetInt("successfulRuns"));
		Assert.True(rate.CheckSuccessfulRuns());

		rate.IsReviewWrited = true;
		rate.IncreaseSuccessfulRuns();
		Assert.Equal(4, PlayerPrefs.GetInt("successfulRuns"));
		Assert.False(rate.CheckSuccessfulRuns());
	}

	[Fact]
	public void RateMe_PastListedRunsWithNothingRecorded_AsksForNothing()
	{
		TestScene.New();
		PlayerPrefs.SetInt("successfulRuns", 5);
		RateMeManager rate = NewRateMe();
		EngineHost.RunFrames(1);
		Assert.False(rate.CheckSuccessfulRuns());
	}

	static RateMeManager NewRateMe()
	{
		RateMeManager rate = null;
		EngineHost.Build(() =>
		{
			rate = new GameObject("RateMeManager").AddComponent<RateMeManager>();
			TestScene.Set(rate, "successfulRunsForShow", new List<int> { 2, 4, 9 });
		});
		return rate;
	}
}
