/*
 * Base for components that supply lists of chunks to spawn; CanSpawnChunks is false unless a
 * subclass overrides it, and Priority is set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ChunkBlockSpawner : MonoBehaviour
{
    [SerializeField]
    protected CombinedChunksBlockData blocksData;

    [SerializeField]
    private int priority;

    public int Priority
    {
        get { return this.priority; }
    }

    public abstract List<ChunkSpawnInfo> GetChunksToSpawn();

    public abstract void ForseResetProgress();

    public virtual bool CanSpawnChunks
    {
        get { return false; }
    }
}
