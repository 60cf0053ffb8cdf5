// The main scene's data: TextParserManager with its tables, the missions, and the holders of the other data
// (hits to kill, voiceovers, analytics, server sync, network time, the rank migration).
using UnityEngine;

public static partial class Program
{
	static void Data()
	{
		TextParserManager data = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		foreach (string[] table in new[] {
			new[] { "pricesData", "prices" }, new[] { "achievementsData", "achievements" },
			new[] { "coinsTextureWithTypeData", "coins_textures" }, new[] { "priceSignData", "price_signs" },
			new[] { "cnShopItemPrice", "cn_shop_prices" }, new[] { "gunsData", "guns_data" },
			new[] { "photoWallUpgradeData", "photo_wall_upgrades" }, new[] { "photoWallData", "photo_wall" },
			new[] { "heroesData", "heroes_data" }, new[] { "localizeData", "localize" }, new[] { "perksData", "perks_data" },
			new[] { "heroPerksData", "hero_perks" }, new[] { "missionLogicData", "missions_logic" },
			new[] { "nodeRewardsData", "node_rewards" }, new[] { "globalLeaderboardConfigData", "global_leaderboard_config" },
			new[] { "dailyRewardBonus", "daily_rewards" }, new[] { "htkData", "htk" }, new[] { "hitKillPointsData", "hit_kill_points" },
			new[] { "gunParamsData", "guns_params" }, new[] { "generalPurchasesData", "purchases_general" },
			new[] { "generalPurchasesDataCN", "purchases_general" }, new[] { "premiumPurchasesData", "purchases_premium" },
			new[] { "premiumPurchasesDataCN", "purchases_premium" }, new[] { "energyPurchasesData", "purchases_energy" },
			new[] { "bestValuePurchasesData", "purchases_best_value" }, new[] { "mostPopularPurchasesData", "purchases_most_popular" },
			new[] { "outfitPriceDatas", "outfits_prices" }, new[] { "gunPriceDatas", "guns_prices" }, new[] { "offersData", "offers" },
			new[] { "offerGiftTimerData", "offer_gift_timer" }, new[] { "gateData", "gates" }, new[] { "boosterData", "boosters" } })
			Set(data, table[0], Resources.Load<TextAsset>("Data/" + table[1]));
		Missions();
		HTKManager htk = new GameObject("HTKManager").AddComponent<HTKManager>();
		foreach (GunID gun in System.Enum.GetValues(typeof(GunID)))
		{
			GunDamageTable table = Child(htk.gameObject, gun.ToString()).AddComponent<GunDamageTable>();
			table.gunID = gun;
			table.gunHtkKey = gun.ToString();
			htk.table.Add(table);
		}
		GameObject voiceovers = new GameObject("VoiceoverManager");
		voiceovers.SetActive(false);
		VoiceoverManager voiceover = voiceovers.AddComponent<VoiceoverManager>();
		Set(voiceover, "eventsData", Resources.Load<TextAsset>("Data/voiceover_events"));
		Set(voiceover, "groupsData", Resources.Load<TextAsset>("Data/voiceover_groups"));
		voiceovers.SetActive(true);
		new GameObject("DlogManager").AddComponent<DlogManager>();
		new GameObject("ParseStatistics").AddComponent<ParseStatistics>();
		new GameObject("NetworkTime").AddComponent<NetworkTime>();
		new GameObject("RankToBaseMultiplierConverter").AddComponent<RankToBaseMultiplierConverter>();
	}

	// MissionManager holds a mission per map node, the first-launch mission, the achievements and the daily task
	// missions, each keyed by its description into the mission logic table; the scene keeps the missions' ids, and an
	// achievement's text key before and after it is earned
	static void Missions()
	{
		GameObject root = new GameObject("MissionManager");
		root.SetActive(false);
		MissionManager missions = root.AddComponent<MissionManager>();
		Transform[] nodes = new Transform[MapData.MAX_NODE];
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i] = MissionObject(root, "Node" + (i + 1), 1001 + i, "mission.node." + (i + 1)).transform;
			nodes[i].gameObject.SetActive(false);
		}
		Set(missions, "nodes", nodes);
		Set(missions, "firstLaunchNode", MissionObject(root, "FirstLaunchNode", 1000, "mission.tutorial").transform);
		Set(missions, "zoneSkipPriceTierKeys", new[] { "mission.skip.1", "mission.skip.2", "mission.skip.3", "mission.skip.4", "mission.skip.5" });
		string[] achievements = { "achievement.run.meters", "achievement.coins", "achievement.destroy", "achievement.jumps", "achievement.revive",
			"achievement.upgrade.powerups", "achievement.zone.two", "achievement.levels", "achievement.six.outfits", "achievement.all" };
		missions.achievements = new Achievement[achievements.Length];
		GameObject achievementsRoot = Child(root, "Achievements");
		for (int i = 0; i < achievements.Length; i++)
		{
			missions.achievements[i] = MissionObject(achievementsRoot, achievements[i], 2001 + i, achievements[i], false).AddComponent<Achievement>();
			missions.achievements[i].PreEarnedDescription = missions.achievements[i].EarnedDescription = achievements[i];
		}
		string[] tasks = { "task.run.meters", "task.coins", "task.destroy", "task.shoot", "task.jump", "task.switchline" };
		missions.taskMission = new TaskMission[tasks.Length];
		GameObject tasksRoot = Child(root, "Tasks");
		for (int i = 0; i < tasks.Length; i++)
		{
			GameObject task = MissionObject(tasksRoot, tasks[i], 3001 + i, tasks[i], true);
			Achievement taskAchievement = task.AddComponent<Achievement>();
			taskAchievement.PreEarnedDescription = taskAchievement.EarnedDescription = tasks[i];
			missions.taskMission[i] = task.AddComponent<TaskMission>();
		}
		root.SetActive(true);
	}

	// isTask: null for a map mission, else an achievement's (false) or a daily task's (true) data container
	static GameObject MissionObject(GameObject parent, string name, int id, string description, bool? isTask = null)
	{
		GameObject node = Child(parent, name);
		if (isTask == null)
			node.AddComponent<MissionDataContainer>();
		else
			Set(node.AddComponent<AchievementDataContainer>(), "isTask", isTask.Value);
		Mission mission = node.AddComponent<Mission>();
		Set(mission, "missionID", id);
		Set(mission, "description", description);
		return node;
	}
}
