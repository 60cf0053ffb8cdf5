using UnityEngine;

public class DecorChunkSpawner : ChunkSpawner
{
    public DecorChunksBlock DecorChunksBlock
    {
        get
        {
            foreach (ChunksBlock block in this.chunksBlocks)
            {
                if (block is DecorChunksBlock)
                {
                    return (DecorChunksBlock)block;
                }
            }
            return null;
        }
    }

    public DecorLocationType GetLocationTypeAtDistance(float distance)
    {
        Chunk chunk = this.GetChunkAtDistance(distance);
        return chunk != null ? chunk.Location : DecorLocationType.Undefined;
    }
}
