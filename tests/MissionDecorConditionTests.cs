using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionDecorConditionTests
{
	[Fact]
	public void DecorCondition_HoldsOnlyWhileTheRunnerIsInTheNamedDecorArea()
	{
		TestScene.New();
		MissionCondition girl = MissionCombiner.CreateCondition(new KeyValuePair<string, string>("Decor", "Girl"), new GameObject("Mission"));
		Assert.False(girl.IsSatisfied());

		DecorChunkSpawner decor = null;
		EngineHost.Build(() =>
		{
			GameObject level = new GameObject("GameLayer");
			decor = new GameObject("Decor").AddComponent<DecorChunkSpawner>();
			level.AddComponent<GameLayerController>().decorChunkSpawner = decor;
		});
		Assert.False(girl.IsSatisfied());
		foreach (DecorLocationType location in new[] { DecorLocationType.Racks, DecorLocationType.Girl })
		{
			Chunk chunk = new GameObject(location.ToString()).AddComponent<Chunk>();
			TestScene.Set(chunk, "location", location);
			decor.InsertChunk(0, chunk);
			Assert.Equal(location == DecorLocationType.Girl, girl.IsSatisfied());
		}
	}
}
