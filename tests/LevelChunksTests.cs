using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelChunksTests
{
	[Fact]
	public void ChunksRandomizer_GivesEachChunkOnceBeforeRepeating_SkipsChunksLockedTillALaterNode()
	{
		TestScene.New();
		LockedLevelContentManager locks = LockedLevelContentManager.Instance;
		LockedLevelContentManager.LockedComponent portal = new LockedLevelContentManager.LockedComponent();
		portal.componentType = LevelComponentType.Portal;
		portal.unlockNode = 5;
		TestScene.Set(locks, "lockedComponents", new List<LockedLevelContentManager.LockedComponent> { portal });
		ChunkResourceLink withPortal = new ChunkResourceLink(null);
		withPortal.CustomMask = ChunkCustomMaskConverter.ConvertComponentTypeToCustomMask(LevelComponentType.Portal);
		ChunkResourceLink plainA = new ChunkResourceLink(null);
		ChunkResourceLink plainB = new ChunkResourceLink(null);
		ChunksRandomizer randomizer = new ChunksRandomizer(new List<ChunkResourceLink> { withPortal, plainA, plainB });

		HashSet<ChunkResourceLink> first = new HashSet<ChunkResourceLink> { randomizer.GetChunk(), randomizer.GetChunk() };
		Assert.Equal(new HashSet<ChunkResourceLink> { plainA, plainB }, first);

		Profile.Instance.CurrentNode = 5;
		Assert.Same(withPortal, randomizer.GetChunk());
		Assert.Contains(randomizer.GetChunk(), randomizer.OriginalChunks);
	}
}
