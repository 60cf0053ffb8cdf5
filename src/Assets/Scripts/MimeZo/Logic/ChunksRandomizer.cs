/*
 * Draws chunk links at random without repeats. Each GetChunk picks among the remaining links that
 * LockedLevelContentManager allows, then removes the pick. When none of the remaining links is
 * allowed, the pool refills from the original list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChunksRandomizer
{
	private List<ChunkResourceLink> originalChunks = new List<ChunkResourceLink>();
	private List<ChunkResourceLink> availableChunks = new List<ChunkResourceLink>();

	public ChunksRandomizer(List<ChunkResourceLink> originalChunksParam)
	{
		originalChunks = originalChunksParam;
		// A separate copy, so removals never touch the original list.
		availableChunks = new List<ChunkResourceLink>(originalChunks);
	}

	public List<ChunkResourceLink> OriginalChunks
	{
		get { return originalChunks; }
	}

	public ChunkResourceLink GetChunk()
	{
		List<ChunkResourceLink> possibleToSpawnChunks = new List<ChunkResourceLink>();

		foreach(var chumkInfo in availableChunks )
		{
			if( LockedLevelContentManager.Instance.IsChunkLinkCanBeSpawned( chumkInfo ) )
			{
				possibleToSpawnChunks.Add( chumkInfo );
			}
		}

		if( possibleToSpawnChunks.Count == 0 )
		{
			availableChunks = new List<ChunkResourceLink>(originalChunks);
			possibleToSpawnChunks = availableChunks.FindAll( c => LockedLevelContentManager.Instance.IsChunkLinkCanBeSpawned( c ) );
			if( possibleToSpawnChunks.Count == 0 )
			{
				// If no link is allowed even after the refill, the pick is made from all links,
				// ignoring the lock check.
				possibleToSpawnChunks = availableChunks;
			}
		}

		ChunkResourceLink chunk = possibleToSpawnChunks.RandomObject();
		availableChunks.Remove(chunk);

		return chunk;
	}
}
