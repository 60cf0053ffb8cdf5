/*
 * Returns the chunk asset that its combined block data picks for the serialized custom mask.
 */
using UnityEngine;
public class ChunkBlockWithMask : ChunksBlock
{
    [SerializeField]
    private ChunkCustomMask mask;
    [SerializeField]
    private CombinedChunksBlockData data;
    public override AssetLink GetChunk()
    {
        return data.GetChunkByMask(mask);
    }
}
