/*
 * Chunk block that serves chunks first from a queue filled by ChunkBlockSpawners in priority
 * order. When the queue gives nothing, it rolls a difficulty from data's probabilities for the
 * current node and running time. Every served link, null included, is announced through
 * OnChunkSpawned. Resurrect, reset-to-start and head-start events clear the queue. First-launch
 * completions reset every spawner's progress.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyTeam;

public class CombinedChunksBlock : ChunksBlock
{
    public static event System.Action<ChunkResourceLink> OnChunkSpawned;

    [SerializeField]
    private CombinedChunksBlockData data;
	[SerializeField] private List<ChunkBlockSpawner> spawners = new List<ChunkBlockSpawner>();
	private Queue<ChunkResourceLink> forcedSpawnChunks = new Queue<ChunkResourceLink>();

	public CombinedChunksBlockData Data{get{ return data; }}

	private void Awake()
	{
		// Sorted by ascending Priority, so spawners with lower values are asked first.
		spawners.Sort
		(
			(a, b) => 
			{
				return(a.Priority.CompareTo(b.Priority));
			}
		);
	}

	private void OnEnable()
	{
		// Handlers are removed in OnDisable, so a disabled block stops reacting to these static
		// events.
		Actor.ResurrectEvent += HandlerResetProgress;
		Actor.ResetToStartEvent += HandlerResetProgress;

		FirstLaunchSpawner.OnFirstLaunchDone += ForseResetProgress;
		SpawnerAfterFirstLaunch.OnSpawnerAfterFirstLaunchDone += ForseResetProgress;
		MarketCarttPowerUp.HeadStartStart += HandlerResetProgress;
	}

	private void OnDisable()
	{
		Actor.ResurrectEvent -= HandlerResetProgress;
		Actor.ResetToStartEvent -= HandlerResetProgress;

		FirstLaunchSpawner.OnFirstLaunchDone -= ForseResetProgress;
		SpawnerAfterFirstLaunch.OnSpawnerAfterFirstLaunchDone -= ForseResetProgress;
		MarketCarttPowerUp.HeadStartStart -= HandlerResetProgress;
	}

	public override float ChunkScale(Chunk chunk)
	{
		return (data.GetChunkScale(chunk));
	}

	public override AssetLink GetChunk()
	{
		if( forcedSpawnChunks.Count == 0)
		{
			// The queue is refilled only once it is empty.
			SetNextForsedChunks();
		}

		ChunkResourceLink chunk;

		// A queued link is used only when the head is not null; otherwise the chunk comes from the
		// probability roll.
		if( forcedSpawnChunks.Count > 0 && forcedSpawnChunks.Peek() != null )
		{
			chunk = forcedSpawnChunks.Dequeue();
		}
		else
		{
			chunk = GetMainChunk();
		}

       if (OnChunkSpawned != null)
       {
           OnChunkSpawned(chunk);
       }

		if( chunk == null )
		{
			CustomDebug.LogError( "CombinedChunksBlock -> GetChunk() -> null" );
		}

		return chunk;
	}

	public void SetNextForsedChunks()
	{
		List<ChunkSpawnInfo> chunksInfoList = null;

		// The first spawner, by priority, that can spawn and returns a non-empty list supplies the
		// whole batch.
		foreach (var spawner in spawners)
		{
			if( spawner.CanSpawnChunks )
			{
				chunksInfoList = spawner.GetChunksToSpawn();

				if( chunksInfoList.Count > 0 )
				{
					break;
				}
			}
		}

		if (chunksInfoList != null && chunksInfoList.Count > 0)
		{
			foreach( var chunkSpawnInfo in chunksInfoList )
			{
				ChunkResourceLink chunk = chunkSpawnInfo.ChunkLink;
				// Every link in the batch is enqueued in list order, null entries included.
				forcedSpawnChunks.Enqueue (chunk);
			}
		}
	}

	private void ForseResetProgress()
	{
		foreach (var spawner in spawners)
		{
			spawner.ForseResetProgress();
		}
	}

	private void HandlerResetProgress()
	{
		forcedSpawnChunks.Clear ();	
	}

	private ChunkResourceLink GetMainChunk()
	{
		ChunksProbabilitiesByNode probabilityForCurrentNode = data.CurrentProbabilityByNode;

		// The interval is chosen from the actor's running time.
		ChunksProbability probabilityForCurrentInterval = probabilityForCurrentNode.GetCurrentProbability( Actor.Instance.RunningTime );
		ChunkCustomMask chunkType = probabilityForCurrentInterval.GetRandomChunkSpawnType();

		ChunkResourceLink chunk = data.GetChunkWithType(chunkType);

		return chunk;
	}
}
