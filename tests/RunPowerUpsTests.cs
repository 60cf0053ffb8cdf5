using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunPowerUpsTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static BonusBase PowerUp(LevelComponentType type, MissionEventKey key)
	{
		BonusBase bonus = new GameObject(key.ToString()).AddComponent<BonusBase>();
		bonus.ComponentType = type;
		TestScene.Set(bonus, "missionKey", key);
		bonus.gameObject.SetActive(false);
		return bonus;
	}

	static object Infos(params BonusBase[] powerUps)
	{
		Type infoType = typeof(PowerUpLinkManager).GetNestedType("PowerUpLinkInfo", BindingFlags.NonPublic);
		Array infos = Array.CreateInstance(infoType, powerUps.Length);
		for (int i = 0; i < powerUps.Length; i++)
		{
			object info = Activator.CreateInstance(infoType);
			infoType.GetField("PowerUp").SetValue(info, powerUps[i]);
			infoType.GetField("weight").SetValue(info, 1f);
			infos.SetValue(info, i);
		}
		return infos;
	}

	static MissionEventKey Spawn(PowerUpLink link, Transform chunk)
	{
		int before = chunk.childCount;
		link.Spawn();
		Assert.Equal(before + 1, chunk.childCount);
		Transform spawned = chunk.GetChild(before);
		Assert.Equal(link.transform.position, spawned.position);
		return spawned.GetComponent<BonusBase>().MissionKey;
	}

	[Fact]
	public void PowerUpLink_GivesTheForcedOneThenTheMissionOneThenTheDefaultUntilItsTime_ThenWeightedWithoutRepeatOrDenied()
	{
		Actor actor = RunObstaclesTests.Game();
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		string logic = "\"{\"\"eventType\"\":\"\"Collect\"\",\"\"icon\"\":\"\"MTRP\"\",\"\"tv\"\":[10,20,30],\"\"ct\"\":[\"\"Magnet\"\"],\"\"dct\"\":[\"\"GoldenRain\"\"],\"\"de\"\":[],\"\"c\"\":{}}\"\n";
		TestScene.Set(TextParserManager.Instance, "missionLogicData", new TextAsset("mission_magnets," + logic));
		TestScene.Set(TextParserManager.Instance, "missionsLogic", null);
		PowerUpLink link = null;
		Transform chunk = null;
		EngineHost.Build(() =>
		{
			GameObject node = new GameObject("Node");
			node.AddComponent<MissionDataContainer>();
			Mission mission = node.AddComponent<Mission>();
			TestScene.Set(mission, "description", "mission_magnets");
			TestScene.Set(MissionManager.Instance, "currentMission", mission);
			PowerUpLinkManager manager = UnityEngine.Object.FindObjectOfType<PowerUpLinkManager>();
			TestScene.Set(manager, "powerUpsInfo", Infos(PowerUp(LevelComponentType.Portal, MissionEventKey.Magnet), PowerUp(LevelComponentType.Spring, MissionEventKey.GoldenRain), PowerUp(LevelComponentType.AirStrike, MissionEventKey.ShieldWithTimer)));
			TestScene.Set(manager, "defaultPowerUpToSpawn", PowerUp(LevelComponentType.Cubes, MissionEventKey.CoinFromChest));
			TestScene.Set(manager, "dailyLetter", PowerUp(LevelComponentType.Banner, MissionEventKey.Train));
			TestScene.Set(manager, "minTimeToSpawnPowerUp", 5f);
			TestScene.Set(manager, "maxTimeToSpawnPowerUp", 5f);
			TestScene.Set(manager, "minTimeToSpawnDailyLetter", 100f);
			TestScene.Set(manager, "maxTimeToSpawnDailyLetter", 100f);
			TestScene.Set(manager, "roundStep", 1);
			chunk = new GameObject("Chunk").transform;
			link = new GameObject("PowerUpLink").AddComponent<PowerUpLink>();
			link.transform.parent = chunk;
			link.transform.position = new Vector3(2f, 0f, 30f);
		});
		((Action)typeof(Actor).GetField("RunStartedEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();

		link.ForcedType = LevelComponentType.AirStrike;
		Assert.Equal(MissionEventKey.ShieldWithTimer, Spawn(link, chunk));
		Assert.Equal(LevelComponentType.None, link.ForcedType);
		Assert.Equal(MissionEventKey.Magnet, Spawn(link, chunk));
		Assert.Equal(MissionEventKey.CoinFromChest, Spawn(link, chunk));

		TestScene.Set(actor, "<RunningTime>k__BackingField", 6f);
		MissionEventKey first = Spawn(link, chunk);
		Assert.Equal(MissionEventKey.CoinFromChest, Spawn(link, chunk));
		TestScene.Set(actor, "<RunningTime>k__BackingField", 12f);
		MissionEventKey second = Spawn(link, chunk);
		Assert.Equal(new[] { MissionEventKey.Magnet, MissionEventKey.ShieldWithTimer }, new SortedSet<MissionEventKey> { first, second });
	}
}
