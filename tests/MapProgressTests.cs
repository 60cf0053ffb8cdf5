using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapProgressTests
{
	static List<GUILevelEntryNew> NewMap(params int[] nodesPerZone)
	{
		TestScene.New();
		List<GUILevelEntryNew> entries = new List<GUILevelEntryNew>();
		EngineHost.Build(() =>
		{
			new GameObject("MissionManager").AddComponent<MissionManager>().achievements = new Achievement[0];
			GUIMapLevelsControllerNew map = new GameObject("Map").AddComponent<GUIMapLevelsControllerNew>();
			List<GUIMapZoneController> zones = new List<GUIMapZoneController>();
			for (int z = 0; z < nodesPerZone.Length; z++)
			{
				GUIMapZoneController zone = new GameObject("Zone" + (z + 1)).AddComponent<GUIMapZoneController>();
				zone.CurrentZone = z + 1;
				List<GUILevelEntryNew> zoneEntries = new List<GUILevelEntryNew>();
				for (int n = 0; n < nodesPerZone[z]; n++)
				{
					GUILevelEntryNew entry = new GameObject("Node").AddComponent<GUILevelEntryNew>();
					entry.transform.parent = zone.transform;
					entries.Add(entry);
					entry.LevelNumber = entries.Count;
					zoneEntries.Add(entry);
				}
				TestScene.Set(zone, "zoneEntries", zoneEntries);
				zones.Add(zone);
			}
			TestScene.Set(map, "zoneControllers", zones);
		});
		return entries;
	}

	[Fact]
	public void MapProgress_ACollectedNodeRewardOpensTheNextNode_TheFirstUncollectedOneIsTheLastAvailable()
	{
		List<GUILevelEntryNew> entries = NewMap(3, 2);
		MapData map = Profile.Instance.MapData;
		map.SaveRewardCollectedInfo(new List<bool> { true, true, true, true, false });
		map.UpdateMapProgress();
		Assert.Equal(5, Profile.Instance.AvailableNode);
		Assert.Equal(2, Profile.Instance.AvailableZone);
		Assert.True(entries[2].RewardAvailability[0] && entries[2].IsRewardCollected[0]);
		Assert.True(entries[4].RewardAvailability[0]);
		Assert.False(entries[4].IsRewardCollected[0]);

		map.SaveRewardCollectedInfo(new List<bool> { true, false, false, false, false });
		map.UpdateMapProgress();
		Assert.True(entries[1].RewardAvailability[0]);
		Assert.False(entries[1].IsRewardCollected[0]);
		Assert.False(entries[2].RewardAvailability[0]);
	}

	static MissionManager NewMissions(string achievementsCsv, params string[] descriptions)
	{
		NewMap(3, 2);
		TestScene.NoTaskMissions();
		Profile.Instance.FirstLaunchState = FirstLaunchStates.Completed;
		TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		string logic = "\"{\"\"eventType\"\":\"\"Collect\"\",\"\"icon\"\":\"\"MTRP\"\",\"\"tv\"\":[10,20,30],\"\"ct\"\":[\"\"Magnet\"\"],\"\"dct\"\":[],\"\"de\"\":[],\"\"c\"\":{}}\"\n";
		TestScene.Set(parser, "missionLogicData", new TextAsset("mission_magnets," + logic + "ach_magnets," + logic));
		TestScene.Set(parser, "achievementsData", new TextAsset(achievementsCsv));
		MissionManager missions = MissionManager.Instance;
		missions.taskMission = new TaskMission[0];
		List<Transform> nodes = new List<Transform>();
		List<Achievement> achievements = new List<Achievement>();
		EngineHost.Build(() =>
		{
			foreach (string description in descriptions)
			{
				GameObject node = new GameObject(description);
				if (description.StartsWith("ach")) achievements.Add(node.AddComponent<Achievement>());
				if (description.StartsWith("ach")) node.AddComponent<AchievementDataContainer>();
				else node.AddComponent<MissionDataContainer>();
				TestScene.Set(node.AddComponent<Mission>(), "description", description);
				if (!description.StartsWith("ach")) nodes.Add(node.transform);
			}
		});
		TestScene.Set(missions, "nodes", nodes.ToArray());
		missions.achievements = achievements.ToArray();
		EngineHost.Build(() => new GameObject("GameStateMachine").AddComponent<GameStateMachine>());
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
		return missions;
	}

	[Fact]
	public void Missions_OnLoadGivesTheCurrentNodeItsMission_LoggedEventsEarnStarsThatUnlockTheNextNode()
	{
		MissionManager missions = NewMissions("", "mission_magnets", "mission_magnets", "mission_magnets");
		missions.OnLoad();
		Assert.Same(missions.Nodes[0].GetComponent<Mission>(), missions.CurrentMission);
		Assert.Equal(2, missions.Nodes[1].GetComponent<Mission>().NodeId);

		Profile.Instance.AvailableNode = 1;
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		missions.LogEvent(MissionEventType.Collect, 15, MissionEventKey.Train);
		Assert.Equal(0, missions.GetNodeCompletedStars(1));
		missions.LogEvent(MissionEventType.Collect, 12, MissionEventKey.Magnet);
		Assert.Equal(1, missions.GetNodeCompletedStars(1));
		Assert.Equal(2, Profile.Instance.AvailableNode);
		missions.LogEvent(MissionEventType.Collect, 10, MissionEventKey.Magnet);
		Assert.Equal(2, missions.GetNodeCompletedStars(1));
	}

	[Fact]
	public void Achievements_LoadTheirReward_CompleteFromLoggedEventsOutsideARun_SaveAndComeBackFromTheServer()
	{
		MissionManager missions = NewMissions("ach_magnets,50,s,\n\n", "mission_magnets", "ach_magnets");
		missions.OnLoad();
		Achievement achievement = missions.achievements[0];
		Assert.Equal(50, achievement.Reward);
		Assert.Equal(InGameCurrencyType.Coins, achievement.CurrencyType);
		List<Achievement> earned = new List<Achievement>();
		System.Action<Achievement> onEarned = a => earned.Add(a);
		Achievement.OnEarned += onEarned;
		try
		{
			missions.LogEvent(MissionEventType.Collect, 20, MissionEventKey.Magnet);
			Assert.False(achievement.IsCompleted);
			missions.LogEvent(MissionEventType.Collect, 10, MissionEventKey.Magnet);
			Assert.True(achievement.IsCompleted);
			Assert.Equal(new[] { achievement }, earned);
		}
		finally
		{
			Achievement.OnEarned -= onEarned;
		}
		Assert.Equal(new Dictionary<string, object> { { "ObjectID", "ach_magnets" }, { "TargetValue", 30L }, { "Complete", true } },
			MiniJSON.Json.Deserialize(missions.SerializeAchievements()[0]));

		missions.DeserializeAchievements(new List<string> { "{\"ObjectID\":\"ach_magnets\",\"TargetValue\":45,\"Complete\":true}" });
		Assert.Equal(45, achievement.AttachedMission.MissionHighScore);
	}
}
