using ResultScenes;
using UnityEngine;
using Xunit;

public class ResultSceneConditionsTests
{
	// a map run on a node whose mission (a Collect one) is complete, with the buddy gun
	static Mission NewMarkRun()
	{
		TestScene.New();
		string logic = "\"{\"\"eventType\"\":\"\"Collect\"\",\"\"icon\"\":\"\"MTRP\"\",\"\"tv\"\":[10,20,30],\"\"ct\"\":[\"\"Any\"\"],\"\"dct\"\":[],\"\"de\"\":[],\"\"c\"\":{}}\"\n";
		TestScene.Set(TextParserManager.Instance, "missionLogicData", new TextAsset("mission_coins," + logic));
		GameObject node = new GameObject("Node");
		node.SetActive(false);
		node.AddComponent<MissionDataContainer>();
		Mission mission = node.AddComponent<Mission>();
		TestScene.Set(mission, "description", "mission_coins");
		GameObject missions = new GameObject("MissionManager");
		missions.SetActive(false);
		TestScene.Set(missions.AddComponent<MissionManager>(), "instance", missions.GetComponent<MissionManager>());
		TestScene.Set(MissionManager.Instance, "currentMission", mission);
		GameObject guns = new GameObject("GunViewController");
		guns.SetActive(false);
		TestScene.Set(guns.AddComponent<GunViewController>(), "instance", guns.GetComponent<GunViewController>());
		TestScene.Set(GunViewController.Instance, "currentGunID", GunID.BuddyGun);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
		mission.GetComponent<MissionDataContainer>().MissionData.Complete = true;
		return mission;
	}

	static T NewCondition<T>(params MissionEventType[] types) where T : SimpleMissionCompletedResultSceneCondition
	{
		T condition = new GameObject(typeof(T).Name).AddComponent<T>();
		TestScene.Set(condition, "missionEventTypes", types);
		TestScene.Set(condition, "deniedOutfits", new[] { GunID.Chicken });
		return condition;
	}

	[Fact]
	public void CollectCoinsScene_CompletedCollectMissionOnTheMap_CoinsInRange_NotForADeniedOutfit()
	{
		Mission mission = NewMarkRun();
		CollectCoinsResultSceneCondition condition = NewCondition<CollectCoinsResultSceneCondition>(MissionEventType.Slide, MissionEventType.Collect);
		TestScene.Set(condition, "minAmountOfCoinsToCollect", 100);
		TestScene.Set(condition, "maxAmountOfCoinsToCollect", 200);
		Profile.Instance.CurrentCoins = 150;
		Assert.True(condition.CanBeShown);
		Profile.Instance.CurrentCoins = 200;
		Assert.False(condition.CanBeShown);
		Profile.Instance.CurrentCoins = 100;
		Assert.True(condition.CanBeShown);

		TestScene.Set(GunViewController.Instance, "currentGunID", GunID.Chicken);
		Assert.False(condition.CanBeShown);
		TestScene.Set(GunViewController.Instance, "currentGunID", GunID.BuddyGun);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		Assert.False(condition.CanBeShown);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
		mission.GetComponent<MissionDataContainer>().MissionData.Complete = false;
		Assert.False(condition.CanBeShown);
	}

	[Fact]
	public void BotFightScene_OnlyAtItsNode_ForItsMissionTypes()
	{
		NewMarkRun();
		BotFightResultScreenCondition fight = NewCondition<BotFightResultScreenCondition>(MissionEventType.Collect);
		TestScene.Set(fight, "nodeId", 3);
		Profile.Instance.CurrentNode = 3;
		Assert.True(fight.CanBeShown);
		Profile.Instance.CurrentNode = 2;
		Assert.False(fight.CanBeShown);
		Profile.Instance.CurrentNode = 3;
		Assert.False(NewCondition<BotFightResultScreenCondition>(MissionEventType.Jump).CanBeShown);
	}
}
