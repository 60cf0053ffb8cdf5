using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLayerController : SingletonMonoBehaviour<GameLayerController>
{
    private const float CLEAR_DISTANCE_AHEAD = 30f;

    public static event Action OnResetGroundHeight;

    public ChunkSpawner floorChunkSpawner;
    public ChunkSpawner coinChunkSpawner;
    public DecorChunkSpawner decorChunkSpawner;
    public DecorChunkSpawner altDecorChunkSpawner;

    [SerializeField]
    private Collider globalGroundCollider;

    public Collider GlobalGroundCollider
    {
        get { return globalGroundCollider; }
    }

    public float CurrentGroundHeight
    {
        get
        {
            Chunk chunk = floorChunkSpawner.CurrentChunk;
            return chunk != null ? chunk.StartPosition.y : 0f;
        }
    }

    public DecorLocationType CurrentLocationType
    {
        get
        {
            Chunk chunk = decorChunkSpawner.CurrentChunk;
            return chunk != null ? chunk.Location : DecorLocationType.Undefined;
        }
    }

    public void Reset()
    {
        floorChunkSpawner.RemoveAllChunks();
        coinChunkSpawner.RemoveAllChunks();
        decorChunkSpawner.RemoveAllChunks();
        if (OnResetGroundHeight != null)
        {
            OnResetGroundHeight();
        }
    }

    public void Resurrect()
    {
        ClearObstaclesAhead();
    }

    public void HeadstartStoped()
    {
        ClearObstaclesAhead();
    }

    private void ClearObstaclesAhead()
    {
        foreach (LevelComponentObstacle obstacle in new List<LevelComponentObstacle>(LevelComponentObstacle.AllObstacles))
        {
            if (!obstacle.IsHidden && obstacle.ActualPosition.z < CLEAR_DISTANCE_AHEAD)
            {
                obstacle.IsHidden = true;
            }
        }
    }
}
