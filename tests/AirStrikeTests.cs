using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AirStrikeTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static LevelComponentObstacle Obstacle(float z)
	{
		LevelComponentObstacle obstacle = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Obstacle");
			go.transform.position = new Vector3(0f, 0f, z);
			go.AddComponent<BoxCollider>();
			obstacle = go.AddComponent<LevelComponentObstacle>();
		});
		obstacle.OnCreateFromPool();
		return obstacle;
	}

	[Fact]
	public void AirStrike_DestroysObstaclesInItsStretchBoostsTheComboThenSwitchesItselfOff()
	{
		RunObstaclesTests.Game();
		AirStrikeAbility ability = null;
		GameObject strikePrefab = null;
		EngineHost.Build(() =>
		{
			strikePrefab = new GameObject("AirStrikePrefab");
			AirStrike strike = strikePrefab.AddComponent<AirStrike>();
			TestScene.Set(strike, "destroyFx", new GameObject("DestroyFx"));
			TestScene.Set(strike, "stopDelay", 0.2f);
			TestScene.Set(strike, "bonusAirStrikeChunks", new List<Chunk> { new GameObject("BonusChunk").AddComponent<Chunk>() });
			GameLayerController.Instance.floorChunkSpawner.currentChunk = new GameObject("FloorChunk").AddComponent<Chunk>();
			GameObject coinSpawner = new GameObject("CoinChunkSpawner");
			coinSpawner.SetActive(false);
			TestScene.Set(GameLayerController.Instance.coinChunkSpawner = coinSpawner.AddComponent<ChunkSpawner>(), "chunksBlocks", new ChunksBlock[0]);
			coinSpawner.SetActive(true);
			ability = new GameObject("AirStrike").AddComponent<AirStrikeAbility>();
			TestScene.Set(ability, "type", AbilityType.AirStrike);
			TestScene.Set(ability, "strikesCount", 2);
			TestScene.Set(ability, "distance", 40f);
			TestScene.Set(ability, "startDistance", 10f);
			TestScene.Set(ability, "fxStartDistance", 10f);
			TestScene.Set(ability, "explosionDelay", 0.05f);
			TestScene.Set(ability, "comboBoost", new List<int> { 3 });
			TestScene.Set(ability, "airStrikePrefab", strikePrefab);
		});
		LevelComponentObstacle near = Obstacle(20f), far = Obstacle(300f);
		int multiplier = TestScene.Get<int>(MultiplierManager.Instance, "currentMultiplier");

		ability.IsActived = true;
		Assert.Equal(multiplier + 3, TestScene.Get<int>(MultiplierManager.Instance, "currentMultiplier"));
		EngineHost.RunFrames(60);

		Assert.True(near.IsDestroyed);
		Assert.False(far.IsDestroyed);
		Assert.False(ability.IsActived);
		Chunk bonusChunk = TestScene.Get<List<Chunk>>(GameLayerController.Instance.coinChunkSpawner, "spawnedChunks")[0];
		Assert.Equal("BonusChunk", bonusChunk.name);
		Assert.Equal(10f, bonusChunk.transform.position.z - 0.5f * bonusChunk.ChunkSize, 3);
	}
}
