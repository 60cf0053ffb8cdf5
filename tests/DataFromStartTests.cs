using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataFromStartTests : IDisposable
{
	public void Dispose()
	{
		EngineHost.Quit();
	}

	[Fact]
	public void ConfigPricesAndRewards_GatesDailyRewardsOffersAndNodeRewardsAnswerTheGameKeys()
	{
		TestScene.StartOnMap();
		TextParserManager data = TextParserManager.Instance;
		Assert.Equal(18, GUIMapZoneController.StarsCountToOpenGateForZone(1));
		Assert.Equal(159, GUIMapZoneController.StarsCountToOpenGateForZone(5));
		Assert.Equal(DailyRewardType.EnergyBooster, DailyBonusManager.Instance.GetRewardInfoForDay(2).type);
		Assert.Equal(15, DailyBonusManager.Instance.GetRewardInfoForDay(6).amount);
		Assert.Equal(1f, data.GetOfferWeight(OfferType.Gift.ToString()));
		Assert.Equal(0.3f, data.GetOfferWeight(OfferType.OutfitSupperBuy.ToString() + GunID.Rambo));
		Assert.Equal(new List<float> { 60, 300, 900, 1800 }, data.GetOfferGiftTimeSteps("offer.gift.increasing.steps"));
		Assert.Equal(NodeRewardType.Gems, MapNodeRewardControl.GetRewardParamsFromJson(data.GetNodeRewardsData("Tutorial_Gems")).type);
		Assert.Equal(NodeRewardType.Gems, MapNodeRewardControl.GetRewardParamsFromJson(data.GetNodeRewardsData("Node5")).type);
		Assert.Equal(new List<string> { "coins.1", "coins.2", "coins.3", "coins.4", "coins.5", "coins.6" }, data.GetCoinsPurchases());
	}

	// a device set to German writes a decimal comma; the tables' decimal points still read as points
	[Fact]
	public void ConfigDecimals_OnAGermanDevice_TheGunsReloadAndTheOffersWeightKeepTheirFractions()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			TestScene.StartOnMap();
			Assert.Equal(1.5f, TextParserManager.Instance.GetGunParamByKey(GunID.BuddyGun.ToString(), GunsParamsEnum.ReloadDuration));
			Assert.Equal(0.3f, TextParserManager.Instance.GetOfferWeight(OfferType.OutfitSupperBuy.ToString() + GunID.Rambo));
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ConfigGunCombat_HitsToKillComeFromTheGunsRow_UnknownObstacleKeepsTheDefault()
	{
		TestScene.StartOnMap();
		Assert.Equal(8f, HTKManager.Instance.GetHitsCount(GunID.BuddyGun, LevelComponentType.Helicopter));
		Assert.Equal(4f, HTKManager.Instance.GetHitsCount(GunID.SuperGun, LevelComponentType.Helicopter));
		Assert.Equal(1f, HTKManager.Instance.GetHitsCount(GunID.BuddyGun, LevelComponentType.Portal));
	}

	[Fact]
	public void OutfitConfig_TheScenesHeroReadsItsRowPerksAndPrice()
	{
		TestScene.StartOnMap();
		HeroOutfit hero = UnityEngine.Object.FindObjectOfType<OutfitViewController>().GetHeroOutfitByID(OutfitID.BuddyGun);
		Assert.Equal(OutfitID.BuddyGun, hero.Implementation.ID);
		Assert.Equal("hero.buddygun.name", hero.GunName);
		Assert.Equal(new[] { "AddMagnetDuration", "ChestCoinsMultiplier", "FreeRevive" }, hero.HeroPercs.Select(p => p.GetType().Name));
		Assert.Equal(InGameCurrencyType.Coins, ((PriceDataInGame)hero.OutfitPriceData).PriceTier.Currency);
		Assert.False(hero.AvailibleForBuy);
	}

	[Fact]
	public void Missions_EachNodeAchievementAndTaskOfTheSceneReadsItsLogic_AchievementRewardsFromTheTable()
	{
		TestScene.StartOnMap();
		MissionManager missions = MissionManager.Instance;
		Assert.Equal(MapData.MAX_NODE, missions.Nodes.Length);
		Assert.Equal(new List<float> { 350, 700, 1050 }, missions.Nodes[0].GetComponent<Mission>().TargetValues);
		Assert.Equal(new List<MissionEventKey> { MissionEventKey.Meter }, missions.Nodes[0].GetComponent<Mission>().ComponentTypes);
		Assert.Equal(66f, missions.Nodes[52].GetComponent<Mission>().TargetMaxValue);
		Assert.Equal(MissionEventKey.Tutorial, missions.FirstLaunchNode.GetComponent<Mission>().ComponentTypes[0]);
		Assert.All(missions.achievements, a => Assert.NotEmpty(a.AttachedMission.TargetValues));
		Assert.Equal(10, TextParserManager.Instance.GetRewardForAchievementByKey(missions.achievements[2].AttachedMission.DescriptionKey));
		Assert.Equal(InGameCurrencyType.Gems, TextParserManager.Instance.GetCurrencyTypeForAchievementByKey(missions.achievements[2].AttachedMission.DescriptionKey));
	}

	[Fact]
	public void DailyTasks_ThreeDifferentTasksAreDrawn_TheirEventsCountAndTheDrawIsKept()
	{
		TestScene.StartOnMap();
		TaskMission[] tasks = TaskManager.Instance.taskMissions;
		Assert.Equal(3, tasks.Select(t => t.Missiondata.AttachedMission.MissionID).Distinct().Count());
		foreach (MissionEventType type in new[] { MissionEventType.Collect, MissionEventType.Destroy, MissionEventType.Shoot, MissionEventType.Jump, MissionEventType.SwitchLine })
			MissionManager.Instance.LogEvent(type);
		MissionManager.Instance.LogEvent(MissionEventType.Run, 1, MissionEventKey.Meter);
		Assert.All(tasks, t => Assert.Equal(1f, t.Missiondata.AttachedMission.CurrentValue));
		Assert.Equal("0", TaskManager.Instance.GetTaskUpdatePrice(0));
	}

	[Fact]
	public void DailyTasks_ATaskFinishedInARunCountsTowardsTheTaskLevel()
	{
		TestScene.StartOnMap();
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		TestScene.Play("frames 130");
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Mission task = TaskManager.Instance.taskMissions[0].Missiondata.AttachedMission;
		MissionManager.Instance.LogEvent(task.MissionEventType, task.TargetMaxValue, task.ComponentTypes[0]);
		Assert.True(task.IsComplete);
		Assert.Equal(1, TaskManager.Instance.CompletedTaskNum);
	}

	[Fact]
	public void Voiceovers_AnEventPlaysItsGroupsSoundKeysInTurn_ThenWaitsItsRepeatRate()
	{
		TestScene.StartOnMap();
		VoiceoverManager voice = VoiceoverManager.Instance;
		Assert.Equal(20f, voice.GetTimeToWaitBeforePlayEvent("map-idle-buddyman"));
		voice.Play("mission-completed");
		Assert.True(voice.IsVoicePlaying);
		Assert.NotNull(GameObject.Find("Audio_VO_mission_completed_1"));
		TestScene.Play("frames 2");
		Assert.False(voice.IsVoicePlaying);
		voice.Play("mission-completed");
		Assert.NotNull(GameObject.Find("Audio_VO_mission_completed_2"));
		voice.Play("bot-half-hit", false);
		Assert.True(voice.IsBotVoicePlaying);
	}

	[Fact]
	public void Holders_OfflineTimeStaysInvalid_AppPauseAfterAResumeLogsTheClosedScene_OldRankExpIsMigratedOnce()
	{
		TestScene.StartOnMap();
		Assert.False(NetworkTime.Instance.IsTimeValid());
		Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1470000000).UtcDateTime, NetworkTime.Instance.ConvertTime("1470000000").ToUniversalTime());
		List<string> log = new List<string>();
		Application.LogCallback listen = (text, trace, type) => log.Add(text);
		Application.logMessageReceived += listen;
		// a new program has not resumed yet (an earlier test's background/foreground leaves the static set)
		DlogManager.dlogPauseInfo = false;
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		Application.logMessageReceived -= listen;
		Assert.Single(log, l => l.StartsWith("SkyNet custom event: GameEvent AppCloseScene"));

		CustomPlayerPrefs.SetInt("EXPCount", 600, true);
		TestScene.Restart();
		Assert.False(CustomPlayerPrefs.HasKey("EXPCount"));
	}

	[Fact]
	public void FriendsRequest_TheServersFailureAnswersTheCallerWithNoFriends()
	{
		TestScene.StartOnMap();
		List<PlayerInfo> answer = null;
		LLParseFriendManager.Instance.GetRecommendNodeFriend(1, players => answer = players);
		TestScene.Play("frames 30");
		Assert.NotNull(answer);
		Assert.Empty(answer);
	}

	[Fact]
	public void PhotoWall_SumsTheGoldOfAllAndOfTheReachedGrades_ValueOfReachedOnes_RewardsOfAFinishedWall()
	{
		TestScene.StartOnMap();
		PhotoWallManager photos = PhotoWallManager.Instance;
		Assert.Equal(30000, photos.TotalUpGradeGold("100001"));
		Assert.Equal(0, photos.UseUpGradeGold("100001"));
		Assert.Equal(1000, photos.UpGradeGold("100001", 2, 1));

		CustomPlayerPrefs.SetString(PhotoWallManager.PHOTO_DATAKEY, "{\"100001\":[2,1,0,3]}", true);
		photos.GetPhotoGradeData();
		Assert.Equal(14500, photos.UseUpGradeGold("100001"));
		Assert.Equal(45, photos.UseUpGradeValue("100001"));
		Assert.Equal("2,1,0,3", photos.GetGradeString("100001"));

		Assert.Equal(0, photos.TotalRewardCoins);
		photos.PhotoWallFinish.Add("100001");
		Assert.Equal(2000, photos.TotalRewardCoins);
		Assert.Equal(20, photos.TotalRewardGems);
		Assert.Equal(86400, photos.PwRewardTime("100001"));
	}
}
