/*
 * Picks chunk links through a StackRandomizer that Awake builds from the link count and
 * memoryCount, so GetChunk needs Awake to have run.
 */
using UnityEngine;
public class BaseChunkBlock : OrdinaryChunksBlock
{
	[SerializeField]
	protected ChunkSpawner chunkSpawner;
	StackRandomizer stackRandomizer;
	[SerializeField]
	protected int memoryCount = 3;

	protected void Awake()
	{
		stackRandomizer = new StackRandomizer(chunkLinks.Count, memoryCount);
	}

	public override AssetLink GetChunk()
	{
		return chunkLinks[stackRandomizer.GetRandomIndex()];
	}
}
