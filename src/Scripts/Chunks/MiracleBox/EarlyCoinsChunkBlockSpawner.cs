/*
 * Offers a batch of chunks matching one mask at the start of each run, but only after the
 * first-launch flow is completed. The flag is raised by the run-init event, cleared when a
 * head-start power-up starts, and cleared again once GetChunksToSpawn hands out a batch.
 */
using System.Collections.Generic;
using UnityEngine;

public class EarlyCoinsChunkBlockSpawner : ChunkBlockSpawner
{
    [SerializeField]
    private ChunkCustomMask maskToSpawn;

    [SerializeField]
    private int minAmountOfChunks;

    [SerializeField]
    private int maxAmountOfChunks;

    private bool canSpawnChunks = false;

    public override bool CanSpawnChunks
    {
        get { return this.canSpawnChunks; }
    }

    void OnEnable()
    {
        Actor.InitRunEvent += HandlerActorInitRunEvent;
        MarketCarttPowerUp.HeadStartStart += HandlerHeadstartPowerupStart;
    }

    void OnDisable()
    {
        Actor.InitRunEvent -= HandlerActorInitRunEvent;
        MarketCarttPowerUp.HeadStartStart -= HandlerHeadstartPowerupStart;
    }

    public override List<ChunkSpawnInfo> GetChunksToSpawn()
    {
        var result = new List<ChunkSpawnInfo>();

        // Integer Random.Range excludes the upper bound, so min 2 and max 5 give 2, 3 or 4 draws;
        // chunks the data cannot supply are skipped, so fewer may be returned.
        int amountOfChunksToSpawn = Random.Range(this.minAmountOfChunks, this.maxAmountOfChunks);

        for (int i = 0; i < amountOfChunksToSpawn; ++i)
        {
            var chunkToSpawn = this.blocksData.GetChunkByMask(this.maskToSpawn);

            if (chunkToSpawn != null)
            {
                var resultInfo = new ChunkSpawnInfo(chunkToSpawn, this.maskToSpawn, "Early coins :");

                result.Add(resultInfo);
            }
        }

        this.canSpawnChunks = false;

        return result;
    }

    public override void ForseResetProgress()
    {}

    private void HandlerActorInitRunEvent()
    {
        if (FirstLaunchSpawner.IsFirstLaunchFlowCompleted)
        {
            this.canSpawnChunks = true;
        }
    }

    private void HandlerHeadstartPowerupStart()
    {
        this.canSpawnChunks = false;
    }
}
