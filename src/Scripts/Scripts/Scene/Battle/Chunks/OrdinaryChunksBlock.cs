using System.Collections.Generic;
using UnityEngine;

public abstract class OrdinaryChunksBlock : ChunksBlock
{
	[SerializeField]
	protected List<AssetLink> chunkLinks = new List<AssetLink>();

	public override int TotalChunks { get { return chunkLinks.Count; } }
}
