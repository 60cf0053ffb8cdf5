using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelChunkDataTests
{
	static ChunkResourceLink Link(params ChunkCustomMask[] masks)
	{
		ChunkResourceLink link = new ChunkResourceLink(null);
		foreach (ChunkCustomMask mask in masks) link.CustomMask |= 1L << (int)mask;
		return link;
	}

	[Fact]
	public void CustomMaskNode_DropsExcludedChunks_PicksOnlyChunksOfAWeightedMask_NoneWhenNothingMatches()
	{
		TestScene.New();
		ChunkResourceLink portalSpring = Link(ChunkCustomMask.HasPortal, ChunkCustomMask.HasSpring);
		ChunkResourceLink spring = Link(ChunkCustomMask.HasSpring);
		ChunkResourceLink ventilator = Link(ChunkCustomMask.HasVentilator);
		ChunkResourceLink plain = Link();
		ChunkCustomMaskNodeInfo node = new ChunkCustomMaskNodeInfo(0f, 1f, 1L << (int)ChunkCustomMask.HasPortal, new List<ChunkCustomMaskWeightInfo>
		{
			new ChunkCustomMaskWeightInfo(ChunkCustomMask.HasSpring, 1L << (int)ChunkCustomMask.HasSpring, 3f),
		});
		node.RandomizeWeight();
		Assert.True(node.CanBeUsedByWeight);

		for (int i = 0; i < 20; i++)
		{
			List<ChunkResourceLink> available = new List<ChunkResourceLink> { portalSpring, spring, ventilator, plain };
			Assert.Same(spring, node.GetChunk(available));
			Assert.DoesNotContain(portalSpring, available);
		}
		Assert.Null(node.GetChunk(new List<ChunkResourceLink> { ventilator, plain, portalSpring }));

		ChunkCustomMaskNodeInfo ordinary = new ChunkCustomMaskNodeInfo(1f, 0f, 0L, new List<ChunkCustomMaskWeightInfo>());
		ordinary.RandomizeWeight();
		Assert.False(ordinary.CanBeUsedByWeight);
	}

	[Fact]
	public void ComponentLocationData_PicksTheEntryOfTheDecor_UnknownDecorFallsBackToTheFirst_TypeWithoutDataGivesNone()
	{
		TestScene.New();
		LevelComponentsLocationData data = ScriptableObject.CreateInstance<LevelComponentsLocationData>();
		LowObstacleLocationData joint = new LowObstacleLocationData();
		LowObstacleLocationData lobby = new LowObstacleLocationData();
		TestScene.Set(joint, "locationType", DecorLocationType.Joint);
		TestScene.Set(lobby, "locationType", DecorLocationType.Lobby);
		TestScene.Set(data, "lowObstaclesData", new[] { joint, lobby });

		Assert.Same(lobby, data.GetLocationData(LevelComponentType.BuzzSawLow, DecorLocationType.Lobby));
		Assert.Same(joint, data.GetLocationData(LevelComponentType.BuzzSawLow, DecorLocationType.Final));
		Assert.Null(data.GetLocationData(LevelComponentType.BuzzSawUp, DecorLocationType.Lobby));
		Assert.Null(data.GetLocationData(LevelComponentType.Slope, DecorLocationType.Lobby));
	}
}
