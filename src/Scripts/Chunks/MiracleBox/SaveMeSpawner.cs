/*
 * Offers a batch of recovery chunks after the player is resurrected: Resurrect raises the flag,
 * and a reset to start, ForseResetProgress or handing out a batch clears it. Each batch holds the
 * current interval's counts of save-me, easy and medium chunks, in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveMeSpawner : ChunkBlockSpawner
{
    private const float DEFAULT_TIME_BY_RANG = 30f;

    [SerializeField]
    private SaveMeSpawnerInterval firstInterval;

    [SerializeField]
    private SaveMeSpawnerInterval secondInterval;

    private int saveMeUsed;

    private bool canSpawnChunks = false;

    public override bool CanSpawnChunks
    {
        get { return this.canSpawnChunks; }
    }

    void OnEnable()
    {
        Actor.ResurrectEvent += this.Resurrect;
        Actor.ResetToStartEvent += this.Restart;
    }

    void OnDisable()
    {
        Actor.ResurrectEvent -= this.Resurrect;
        Actor.ResetToStartEvent -= this.Restart;
    }

    public override List<ChunkSpawnInfo> GetChunksToSpawn()
    {
        var result = new List<ChunkSpawnInfo>();

        var currentInterval = this.GetCurrentInterval();

        for (int i = 0; i < currentInterval.BonusAmount; i++)
        {
            // Save-me chunks are looked up by mask, and easy and medium ones by type; any lookup
            // returning null is skipped, so the batch can be shorter than the interval's counts.
            var chunkToSpawn = this.blocksData.GetChunkByMask(ChunkCustomMask.SaveMe);
            if (chunkToSpawn != null)
            {
                result.Add(new ChunkSpawnInfo(chunkToSpawn, ChunkCustomMask.SaveMe, "R_BONUS:"));
            }
        }

        for (int i = 0; i < currentInterval.EasyAmount; i++)
        {
            var chunkToSpawn = this.blocksData.GetChunkWithType(ChunkCustomMask.Easy);
            if (chunkToSpawn != null)
            {
                result.Add(new ChunkSpawnInfo(chunkToSpawn, ChunkCustomMask.Easy, "R_EASY: "));
            }
        }

        for (int i = 0; i < currentInterval.MediumAmount; i++)
        {
            var chunkToSpawn = this.blocksData.GetChunkWithType(ChunkCustomMask.Medium);
            if (chunkToSpawn != null)
            {
                result.Add(new ChunkSpawnInfo(chunkToSpawn, ChunkCustomMask.Medium, "R_MEDIUM: "));
            }
        }

        this.canSpawnChunks = false;

        return result;
    }

    public override void ForseResetProgress()
    {
        this.Restart();
    }

    private void Resurrect ()
    {
        this.canSpawnChunks = true;
    }
    
    private void Restart()
    {
        this.canSpawnChunks = false;
    }

    private SaveMeSpawnerInterval GetCurrentInterval()
    {
        var currentTime = this.GetTime();

        // Running time below the threshold picks the first interval: with the default 30, a
        // resurrect at 20 uses firstInterval and one at 45 uses secondInterval.
        if (SingletonMonoBehaviour<Actor>.Instance.RunningTime < currentTime)
        {
            return this.firstInterval;
        }
        else
        {
            return this.secondInterval;
        }
    }

    private float GetTime()
    {
        // The threshold comes from SwrveCustomResourceManager, with DEFAULT_TIME_BY_RANG passed in
        // as the default.
        return SwrveCustomResourceManager.GetTimeIntervalForSaveMeSpawner(DEFAULT_TIME_BY_RANG);
    }
}
