/*
 * Picks chunk links for one difficulty mask while avoiding recent repeats. generatedChunks is a
 * recency list capped at roundStep entries. The node-info overload gathers links that are not
 * recent and that LockedLevelContentManager allows. It tries nodeInfo's weighted choice, then a
 * uniform pick, then any link from the input. The predicate overload picks among links that match
 * the criteria. Scale chooses a per-node curve from the profile's current node.
 */
using System.Collections.Generic;
using TinyTeam;
using UnityEngine;

[System.Serializable]
public class ChunkGroup
{
	[SerializeField] private ChunkCustomMask chunkType;
	[SerializeField] private int roundStep;

	[SerializeField]
	public ChunksScaleByNode[] scaleNodes;

	/// <summary>
	/// Oldest pick at index 0, newest at the end.
	/// </summary>
	private List<ChunkResourceLink> generatedChunks = new List<ChunkResourceLink>();

	public int nonGeneratedChunks;
	public int unlockedChunks;

	public ChunkCustomMask ChunkType
	{
		get
		{
			return chunkType;
		}
	}

	public void Clear()
	{
		generatedChunks.Clear();
	}

	public float Scale
	{
		get
		{
			// Keeps the entry with the highest node not above the current node. With nodes 0, 3
			// and 7 and current node 5, node 3 is used. The search starts from the first entry
			// even if its node is higher.
			if (scaleNodes != null && scaleNodes.Length > 0)
			{
				ChunksScaleByNode data = scaleNodes[0];

				for (int i = 0; i < scaleNodes.Length; i++)
				{
					if (scaleNodes[i].Node > data.Node && scaleNodes[i].Node <= Profile.Instance.CurrentNode)
					{
						data = scaleNodes[i];
					}
				}

				return data.Scale;
			}

			return 1f;
		}
	}

	public void ClearGeneratedChunks()
	{
		generatedChunks.Clear();
	}

	/// <summary>
	/// Static scratch list shared by every group. Each GetRandomChunk clears and refills it, and
	/// the private flow methods read it during that same call.
	/// </summary>
	private static List<ChunkResourceLink> availableChunks = new List<ChunkResourceLink>();

	public ChunkResourceLink GetRandomChunk(List<ChunkResourceLink> chunkLinks, ChunkCustomMaskNodeInfo nodeInfo)
	{
		ChunkResourceLink chunk = null;

		availableChunks.Clear();

		foreach(ChunkResourceLink availableChunk in chunkLinks)
		{
			if (!generatedChunks.Contains(availableChunk) && LockedLevelContentManager.Instance.IsChunkLinkCanBeSpawned(availableChunk))
			{
				availableChunks.Add(availableChunk);
			}
		}

		if (nodeInfo != null && nodeInfo.CanBeUsedByWeight)
		{
			chunk = GetRandomChunkByCustomFlow(nodeInfo);

			if( chunk != null )
			{
				CustomDebug.Log("__CustomFlow__" + chunk.name, DebugGroup.Chunks);
			}
			else
			{
				CustomDebug.Log("__CustomFlow__NULL", DebugGroup.Chunks);
			}
		}

		if (chunk == null)
		{
			chunk = GetRandomChunkByOrdinaryFlow();

			if( chunk != null )
			{
				CustomDebug.Log("__OrdinaryFlow__" + chunk.name, DebugGroup.Chunks);

			}
			else
			{
				CustomDebug.Log("__OrdinaryFlow__NULL", DebugGroup.Chunks);
			}
		}

		if ( chunk == null )
		{
			// Last resort ignores both the recency and the lock filters.
			chunk = chunkLinks.RandomObject();

			if (chunkLinks.Count == 0)
			{
				CustomDebug.LogError("Chunkgroup -> " + chunkType + " GetRandomChunk() -> chunkLinks.Count = 0");
			}
		}
			
		if(chunk != null )
		{
			// Removing before adding moves a repeated pick to the newest end instead of
			// duplicating it.
			generatedChunks.Remove(chunk);
			generatedChunks.Add(chunk);
		}
		
		// Drops the oldest entry. With roundStep 3, the fourth pick pushes the first out, so the
		// first can be chosen again.
		if (generatedChunks.Count > roundStep)
		{
			generatedChunks.RemoveAt(0);
		}
		
		if( chunk == null )
		{
			CustomDebug.LogError( "Chunkgroup -> " + chunkType + " GetRandomChunk() -> null" );
		}

		return chunk;
	}

	public ChunkResourceLink GetRandomChunk(List<ChunkResourceLink> chunkLinks, System.Predicate<ChunkResourceLink> criteria)
	{
		availableChunks.Clear();
		ChunkResourceLink chunk;

		foreach (var currChunkLink in chunkLinks)
		{
			if (currChunkLink != null && criteria(currChunkLink))
			{
				availableChunks.Add(currChunkLink);
			}
		}

		// If nothing matches the criteria, any link in the input may be returned.
		if (availableChunks.Count == 0)
		{
			CustomDebug.Log("__Mission__" + chunkType + "__chunksCount--> ZERO", DebugGroup.Chunks);
			chunk = chunkLinks.RandomObject();
		}
		else
		{
			chunk = availableChunks.RandomObject();
		}
		
		if(chunk != null )
		{
			generatedChunks.Remove(chunk);
			generatedChunks.Add(chunk);
		}
		
		if (generatedChunks.Count > roundStep)
		{
			generatedChunks.RemoveAt(0);
		}

		return chunk;
	}

	private ChunkResourceLink GetRandomChunkByCustomFlow(ChunkCustomMaskNodeInfo nodeInfo)
	{
		ChunkResourceLink chunk = null;

		if (nodeInfo != null)
		{
			chunk = nodeInfo.GetChunk(availableChunks);
		
			// If every fresh link is rejected, the weighted choice is retried over the recent
			// list.
			if (chunk == null && generatedChunks.Count > 0)
			{
				chunk = nodeInfo.GetChunk(generatedChunks);
			}
		}

		return chunk;
	}

	private ChunkResourceLink GetRandomChunkByOrdinaryFlow()
	{
		ChunkResourceLink chunk = availableChunks.RandomObject();

		if (chunk == null && generatedChunks.Count > 0)
		{
			availableChunks.Clear();

			int size = generatedChunks.Count;
			// Takes the oldest half plus one of the recent picks. With 5 recent picks, the 3
			// oldest become candidates.
			size = Mathf.Min(size / 2 + 1, size);

			for (int i = 0; i < size; i++)
			{
				availableChunks.Add(generatedChunks[i]);
			}

			chunk = availableChunks.RandomObject();
		}

		return chunk;
	}
}
