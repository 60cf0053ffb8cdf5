using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ChunkVariantsTests
{
	static void Fire(System.Type type, string name)
	{
		((System.Action)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
	}

	static ChunkResourceLink Link(string name, ChunkCustomMask mask)
	{
		ChunkResourceLink link = new ChunkResourceLink(null);
		link.name = name;
		link.CustomMask = 1L << (int)mask;
		return link;
	}

	static CombinedChunksBlockData Data()
	{
		CombinedChunksBlockData data = ScriptableObject.CreateInstance<CombinedChunksBlockData>();
		TestScene.Set(data, "chunkLinks", new List<ChunkResourceLink>
		{
			Link("easy", ChunkCustomMask.Easy), Link("bonus", ChunkCustomMask.SaveMe), Link("t1", ChunkCustomMask.FirstLaunch), Link("t2", ChunkCustomMask.FirstLaunch)
		});
		return data;
	}

	[Fact]
	public void MaskBlock_PicksOnlyChunksOfItsMask()
	{
		TestScene.New();
		ChunkBlockWithMask block = new GameObject("SaveMeBlock").AddComponent<ChunkBlockWithMask>();
		TestScene.Set(block, "data", Data());
		TestScene.Set(block, "mask", ChunkCustomMask.SaveMe);
		for (int i = 0; i < 5; i++) Assert.Equal("bonus", ((ChunkResourceLink)block.GetChunk()).name);
		TestScene.Set(block, "mask", ChunkCustomMask.HasChest);
		Assert.Null(block.GetChunk());
	}

	[Fact]
	public void AfterFirstLaunch_FirstFlowStartArmsItsNamedChunksInOrder_UnknownNamesSkipped_TheFlowsEndDisarmsIt()
	{
		TestScene.New();
		SpawnerAfterFirstLaunch spawner = null;
		EngineHost.Build(() =>
		{
			spawner = new GameObject("SpawnerAfterFirstLaunch").AddComponent<SpawnerAfterFirstLaunch>();
			TestScene.Set(spawner, "blocksData", Data());
			TestScene.Set(spawner, "chunkNames", new[] { "t2", "missing", "easy" });
		});
		Assert.False(spawner.CanSpawnChunks);

		Fire(typeof(FirstLaunchSpawner), "OnFirstLaunchStart");
		Assert.True(spawner.CanSpawnChunks);
		List<ChunkSpawnInfo> chunks = spawner.GetChunksToSpawn();
		Assert.Equal(new[] { "t2", "easy" }, chunks.ConvertAll(c => c.ChunkLink.name));
		Assert.All(chunks, c => Assert.Equal(ChunkCustomMask.FirstLaunch, c.SpawnMask));

		Fire(typeof(FirstLaunchSpawner), "OnFirstLaunchDone");
		Assert.False(spawner.CanSpawnChunks);
	}
}
