using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChunkLinksTests
{
	static void Slot(Chunk chunk, GameObject prefab)
	{
		GameObject slot = new GameObject("Slot");
		slot.transform.SetParent(chunk.transform, false);
		slot.AddComponent<ChunkPrefabLink>().Prefab = prefab;
	}

	[Fact]
	public void ObstacleLink_GathersItsObstaclesKeysAndNestedGuidsOnce_AndWhetherAPowerUpSits_CopyKeepsSizeAndMask()
	{
		TestScene.New();
		GameObject wall = new GameObject("Wall");
		TestScene.Set(wall.AddComponent<LevelComponentObstacle>(), "missionKey", MissionEventKey.Train);
		wall.AddComponent<NestedPrefab>().prefabGuid = "wall-guid";
		GameObject coin = new GameObject("Coin");
		TestScene.Set(coin.AddComponent<LevelComponentObstacle>(), "missionKey", MissionEventKey.Bullet);
		Chunk chunk = new GameObject("Chunk_Street").AddComponent<Chunk>();
		chunk.ChunkSize = 48f;
		chunk.HeightCorrection = 0.5f;
		Slot(chunk, wall);
		Slot(chunk, coin);
		Slot(chunk, wall);

		ChunkObstacleLink link = new ChunkObstacleLink(chunk);
		Assert.Equal("Chunk_Street", link.name);
		Assert.Equal(48f, link.ChunkSize);
		Assert.Equal(0.5f, link.HeightCorrection);
		Assert.Equal(new List<MissionEventKey> { MissionEventKey.Train, MissionEventKey.Bullet }, TestScene.Get<List<MissionEventKey>>(link, "subKeys"));
		Assert.Equal(new List<string> { "wall-guid" }, TestScene.Get<List<string>>(link, "subGuids"));
		Assert.False(link.WithPowerUp);

		GameObject powerUp = new GameObject("PowerUp");
		powerUp.transform.SetParent(chunk.transform, false);
		powerUp.AddComponent<PowerUpLink>();
		Assert.True(new ChunkObstacleLink(chunk).WithPowerUp);

		link.CustomMask = 6;
		ChunkResourceLink copy = (ChunkResourceLink)link.Copy();
		Assert.Equal(48f, copy.ChunkSize);
		Assert.Equal(6, copy.CustomMask);
		Assert.Equal("Chunk_Street", copy.name);
		Assert.False(copy.isLoaded);
		Assert.Null(copy.GetInstance());
	}

	[Fact]
	public void GeneratedLink_BakesSlotsCoinsAndPowerUpsRelativeToTheChunk_RebuildsThemFromThePoolAtZ1000()
	{
		TestScene.New();
		GameObject portal = new GameObject("Portal");
		TestScene.Set(portal.AddComponent<LevelComponentObstacle>(), "componentType", LevelComponentType.Portal);
		Chunk chunk = new GameObject("Chunk_Gen").AddComponent<Chunk>();
		chunk.transform.position = new Vector3(0f, 0f, 50f);
		chunk.ChunkSize = 30f;
		Slot(chunk, portal);
		chunk.transform.GetChild(0).localPosition = new Vector3(1f, 0f, 4f);
		CoinSpawner coins = new GameObject("Coins").AddComponent<CoinSpawner>();
		coins.transform.SetParent(chunk.transform, false);
		coins.transform.localPosition = new Vector3(0f, 0f, 10f);
		coins.Coins = new List<Transform>();
		for (int i = 0; i < 3; i++)
		{
			Transform coin = new GameObject("coin").transform;
			coin.SetParent(coins.transform, false);
			coin.localPosition = new Vector3(0f, 0f, i * 2f);
			coins.Coins.Add(coin);
		}
		GameObject powerUp = new GameObject("PowerUp");
		powerUp.transform.SetParent(chunk.transform, false);
		powerUp.transform.localPosition = new Vector3(0f, 1f, 20f);
		powerUp.AddComponent<PowerUpLink>();

		ChunkGeneratedLink link = new ChunkGeneratedLink(chunk);
		Assert.Equal(ChunkCustomMaskConverter.ConvertComponentTypeToCustomMask(LevelComponentType.Portal), link.CustomMask);
		Assert.True(link.WithPowerUp);
		Assert.True(link.isLoaded);

		Chunk built = (Chunk)link.GetInstance();
		Assert.NotSame(chunk, built);
		Assert.Equal("Chunk_Gen", built.name);
		Assert.Equal(30f, built.ChunkSize);
		Assert.Equal(new Vector3(0f, 0f, 1000f), built.transform.position);
		ChunkPrefabLink slot = built.GetComponentInChildren<ChunkPrefabLink>();
		Assert.Equal(LevelComponentType.Portal, slot.ComponentType);
		Assert.Equal(new Vector3(1f, 0f, 4f), slot.transform.localPosition);
		CoinSpawner builtCoins = built.GetComponentInChildren<CoinSpawner>();
		Assert.Equal(3, builtCoins.Coins.Count);
		Assert.Equal(new Vector3(0f, 0f, 10f), builtCoins.transform.localPosition);
		Assert.Equal(new Vector3(0f, 0f, 4f), builtCoins.Coins[2].localPosition);
		Assert.Equal(new Vector3(0f, 1f, 20f), built.GetComponentInChildren<PowerUpLink>().transform.localPosition);
	}
}
