using System.Collections.Generic;
using UnityEngine;

public class CombinedChunksBlockData : ScriptableObject
{
	[SerializeField] private List<ChunkResourceLink> chunkLinks = new List<ChunkResourceLink>();
	[SerializeField] private List<ChunkGroup> groups = new List<ChunkGroup>();
	[SerializeField] private List<ChunksProbabilitiesByNode> probabilitiesByNode = new List<ChunksProbabilitiesByNode>();

	public ChunksProbabilitiesByNode CurrentProbabilityByNode
	{
		get
		{
			ChunksProbabilitiesByNode result = probabilitiesByNode[0];
			foreach (var probability in probabilitiesByNode)
			{
				if (probability.Node > result.Node && probability.Node <= Profile.Instance.CurrentNode)
				{
					result = probability;
				}
			}
			return result;
		}
	}

	private ChunkCustomMaskParser maskFlow;

	// the custom-mask flow of the current node (CSVData/ChunksData/CustomMaskFlow), its flow chosen anew for each chunk
	private ChunkCustomMaskNodeInfo CurrentNodeInfo
	{
		get
		{
			if (maskFlow == null)
			{
				maskFlow = new ChunkCustomMaskParser();
			}
			ChunkCustomMaskNodeInfo nodeInfo;
			if (maskFlow.NodesInfo.TryGetValue(Profile.Instance.CurrentNode, out nodeInfo))
			{
				nodeInfo.RandomizeWeight();
			}
			return nodeInfo;
		}
	}

	public ChunkResourceLink GetChunkWithType(ChunkCustomMask chunkType)
	{
		ChunkGroup group = groups.Find(g => g.ChunkType == chunkType);
		return group != null ? group.GetRandomChunk(GetChunksByMask(chunkType), CurrentNodeInfo) : GetChunkByMask(chunkType);
	}

	public ChunkResourceLink GetChunkByMask(ChunkCustomMask mask)
	{
		List<ChunkResourceLink> links = GetChunksByMask(mask).FindAll(l => LockedLevelContentManager.Instance.IsChunkLinkCanBeSpawned(l));
		return links.Count > 0 ? links[Random.Range(0, links.Count)] : null;
	}

	public ChunkResourceLink GetChunkLinkByName(string chunkName)
	{
		return chunkLinks.Find(l => l.name == chunkName);
	}

	public float GetChunkScale(Chunk chunk)
	{
		foreach (var group in groups)
		{
			if ((chunk.CustomMask & (1L << (int)group.ChunkType)) != 0)
			{
				return group.Scale;
			}
		}
		return 1f;
	}

	private List<ChunkResourceLink> GetChunksByMask(ChunkCustomMask mask)
	{
		return chunkLinks.FindAll(l => (l.CustomMask & (1L << (int)mask)) != 0);
	}
}
