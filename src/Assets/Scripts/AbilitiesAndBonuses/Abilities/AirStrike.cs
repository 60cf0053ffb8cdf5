/*
 * Runs one air strike. At Use it snapshots the bonuses, coins and obstacles lying in a window
 * ahead and sorts them into one bucket per strike. It then starts the jet fighters flying over
 * that stretch and schedules the strikes. Every timed step goes through Scheduler with this object
 * as target, so Pause, Resume and Stop act on all pending strikes at once. Each strike spawns
 * explosion effects, destroys its bucket of obstacles, returns its coins and bonuses to the pool
 * and hits moving obstacles near its distance. After the last strike plus stopDelay the object
 * stops itself, returns to the pool and raises OnDone.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirStrike : MonoBehaviour
{
    private const float DESTROY_FX_LIFETIME = 1f;
    /// <summary>
    /// Bundles the five values passed to Use; being a struct, it is copied into each method and
    /// into each scheduled callback that reads it.
    /// </summary>
    private struct StrikeInfo
    {
        public float StartDistance;
        public float FxStartDistance;
        public float Distance;
        public float ExplosionDelay;
        public int StrikesCount;

        public StrikeInfo(float startDistance, float fxStartDistance, float distance, float explosionDelay, int strikesCount)
        {
            StartDistance = startDistance;
            FxStartDistance = fxStartDistance;
            Distance = distance;
            ExplosionDelay = explosionDelay;
            StrikesCount = strikesCount;
        }
    }

    [SerializeField]
    private JetFighter[] jetFighters;
    [SerializeField]
    private GameObject destroyFx;
    [SerializeField]
    private float stopDelay;
    [SerializeField]
    private float startDelay;
    [SerializeField]
    private List<Chunk> bonusAirStrikeChunks;

    /// <summary>
    /// Indexed by strike id, one inner list per strike: entry k holds what strike k removes. All
    /// three are rebuilt by SetUpAffectedStuff on each Use.
    /// </summary>
    private List<List<LevelComponentObstacle>> obstaclesAffected;
    private List<List<BonusBase>> bonusesAffected;
    private List<List<Coin>> coinsAffected;
    /// <summary>
    /// Obstacles of the moving types, gathered whatever their distance and tested against a
    /// strike's distance only when that strike fires; an entry is removed once hit, so a later
    /// strike does not hit it again.
    /// </summary>
    private List<LevelComponentObstacle> movableObstacles;
    /// <summary>
    /// Explosion effects still alive; Pause reads it to find particles to freeze, and a clone goes
    /// back to the pool only while it is listed here.
    /// </summary>
    private List<GameObject> destroyFxClones = new List<GameObject>();
    private List<ParticleSystem[]> pausedParticles = new List<ParticleSystem[]>();

    public event System.Action OnDone;

    public void Use(float startDistance, float fxStartDistance, float distance, float explosionDelay, int strikesCount)
    {
        StrikeInfo strikeInfo = new StrikeInfo(startDistance, fxStartDistance, distance, explosionDelay, strikesCount);
        // Must come before Explode, which schedules one strike per bucket built here.
        SetUpAffectedStuff(strikeInfo);
        SetUpJetFighters(strikeInfo);
        Explode(strikeInfo);
        SoundsManager.Play("AirstrikeAirplanes");
    }

    public void Stop()
    {
        // Cancels every pending strike, effect return and the self-stop; the coin chunk placement
        // from Explode is scheduled on another target and is not cancelled here.
        Scheduler.Instance.UnscheduleAllMethodForTarget(this);

        foreach (JetFighter jetFighter in jetFighters)
        {
            jetFighter.Stop();
            jetFighter.gameObject.SetActive(false);
        }

        destroyFxClones.Clear();
        pausedParticles.Clear();

        // Sends the strike object itself back to the pool, where the next ability use can take it
        // again.
        ObjectPoolHelper.ReturnToPool(gameObject);
        SoundsManager.Stop("AirstrikeAirplanes");
        SoundsManager.Stop("AirstrikeExplosions");
    }

    public void Pause()
    {
        Scheduler.Instance.PauseAllMethodForTarget(this);

        foreach (GameObject clone in destroyFxClones)
        {
            // Only effects still active are paused; their particle arrays are kept so Resume
            // restarts exactly those.
            if (clone.activeInHierarchy)
            {
                ParticleSystem[] particles = clone.GetComponentsInChildren<ParticleSystem>();
                Ability.PauseFX(particles);
                pausedParticles.Add(particles);
            }
        }

        foreach (JetFighter jetFighter in jetFighters)
        {
            jetFighter.Pause();
        }
    }

    public void Resume()
    {
        Scheduler.Instance.UnpauseAllMethodForTarget(this);

        foreach (ParticleSystem[] particles in pausedParticles)
        {
            Ability.PlayFX(particles);
        }

        foreach (JetFighter jetFighter in jetFighters)
        {
            jetFighter.Resume();
        }
    }

    private void SetUpJetFighters(StrikeInfo strikeInfo)
    {
        foreach (JetFighter jetFighter in jetFighters)
        {
            jetFighter.gameObject.SetActive(true);
            // Each jet flies from FxStartDistance to FxStartDistance + Distance over StrikesCount
            // * ExplosionDelay seconds; e.g. 40, 60, 3 strikes and 0.2 s give a flight from z 40
            // to 100 in 0.6 s.
            jetFighter.Use(strikeInfo.FxStartDistance, strikeInfo.FxStartDistance + strikeInfo.Distance, strikeInfo.StrikesCount * strikeInfo.ExplosionDelay);
        }
    }

    private void Explode(StrikeInfo strikeInfo)
    {
        float timeOffset = 0;
        int additionalId = 0;

        for (int i = 0; i < obstaclesAffected.Count; i++)
        {
            // Strike i fires at startDelay + i * ExplosionDelay; with startDelay 0.5 and delay
            // 0.2, three strikes fire at 0.5, 0.7 and 0.9 s.
            timeOffset = startDelay + i * strikeInfo.ExplosionDelay;
            Scheduler.Instance.CallMethodWithDelay(this, () =>
            {
                // The callbacks share the captured additionalId counter instead of i, so the k-th
                // callback to run handles bucket k; this relies on them running in their scheduled
                // time order.
                ExplodeCascade(obstaclesAffected[additionalId], coinsAffected[additionalId], bonusesAffected[additionalId], additionalId, strikeInfo);
                additionalId++;
            }, timeOffset);
        }

        Scheduler.Instance.CallMethodWithDelay(this, () => SoundsManager.Play("AirstrikeExplosions"), startDelay);

        // The self-stop comes stopDelay after the last strike, 0.9 s + stopDelay in the example
        // above; Stop runs before OnDone is raised.
        timeOffset = startDelay + stopDelay + (obstaclesAffected.Count - 1) * strikeInfo.ExplosionDelay;
        Scheduler.Instance.CallMethodWithDelay(this, () => { Stop(); FireOnDone(); }, timeOffset);

        // A bonus coin chunk is placed at FxStartDistance on the floor's height when the first
        // strike lands. Its scheduled target is the coin spawner, so Pause and Stop of this object
        // leave it alone.
        Scheduler.Instance.CallMethodWithDelay(GameLayerController.Instance.coinChunkSpawner, 
                                                () => GameLayerController.Instance.coinChunkSpawner.PlaceChunk(new Vector3(0, GameLayerController.Instance.floorChunkSpawner.currentChunk.StartPosition.y, strikeInfo.FxStartDistance), bonusAirStrikeChunks.RandomObject(), true),
                                                startDelay);
    }

    private void ExplodeCascade(List<LevelComponentObstacle> targets, List<Coin> coins, List<BonusBase> bonuses, int id, StrikeInfo strikeInfo)
    {
        // Effects are parented to the current floor chunk but placed at a world position. Three go
        // across x = -2, 0 and 2, half a unit above the floor start, at FxStartDistance + Distance
        // / StrikesCount * id; e.g. 40 + 60 / 3 * 2 = 80 for id 2.
        Transform trans = GameLayerController.Instance.floorChunkSpawner.CurrentChunk.CachedTransform;
        float yPosition = GameLayerController.Instance.floorChunkSpawner.currentChunk.StartPosition.y + 0.5f;
        CreateDestroyFx(trans, new Vector3(-2f, yPosition, strikeInfo.FxStartDistance + strikeInfo.Distance / strikeInfo.StrikesCount * id));
        CreateDestroyFx(trans, new Vector3(0f, yPosition, strikeInfo.FxStartDistance + strikeInfo.Distance / strikeInfo.StrikesCount * id));
        CreateDestroyFx(trans, new Vector3(2f, yPosition, strikeInfo.FxStartDistance + strikeInfo.Distance / strikeInfo.StrikesCount * id));

        List<LevelComponentObstacle> movable = new List<LevelComponentObstacle>();

        foreach (LevelComponentObstacle movableObst1 in movableObstacles)
        {
            // A moving obstacle is hit when within 20 units of StartDistance + Distance /
            // StrikesCount * id, measured from where it is now rather than where it was at Use.
            if (Mathf.Abs(strikeInfo.StartDistance + strikeInfo.Distance / strikeInfo.StrikesCount * id - movableObst1.ActualPosition.z) < 20f)
            {
                movableObst1.DestroyByAirStrike();
                movable.Add(movableObst1);
            }
        }

        // Removal happens after the loop because changing a List while a foreach walks it throws
        // InvalidOperationException.
        foreach (LevelComponentObstacle item in movable)
            movableObstacles.Remove(item);

        foreach (LevelComponentObstacle obstacle in targets)
        {
            obstacle.DestroyByAirStrike();
        }

        foreach (Coin coin in coins)
        {
            ObjectPoolHelper.ReturnToPool(coin.gameObject);
        }

        foreach (BonusBase bonus in bonuses)
        {
            ObjectPoolHelper.ReturnToPool(bonus.gameObject);
        }
    }

    private void CreateDestroyFx(Transform parent, Vector3 position)
    {
        GameObject clone = ObjectPoolHelper.Clone(destroyFx);

        clone.transform.parent = parent;
        clone.transform.position = position;

        // The same pooled clone can come back for a later strike, so it is listed only once.
        if (!destroyFxClones.Contains(clone))
        {
            destroyFxClones.Add(clone);
        }

        // After DESTROY_FX_LIFETIME the clone returns to the pool only if still listed, so a clone
        // already taken off the list is not returned again.
        Scheduler.Instance.CallMethodWithDelay(this, delegate()
        {
            if (destroyFxClones.Contains(clone))
            {
                destroyFxClones.Remove(clone);
                ObjectPoolHelper.ReturnToPool(clone);
            }
        }, DESTROY_FX_LIFETIME);
    }

    private void SetUpAffectedStuff(StrikeInfo strikeInfo)
    {
        obstaclesAffected = new List<List<LevelComponentObstacle>>();
        bonusesAffected = new List<List<BonusBase>>();
        coinsAffected = new List<List<Coin>>();
        movableObstacles = new List<LevelComponentObstacle>();

        for (int i = 0; i < strikeInfo.StrikesCount; i++)
        {
            obstaclesAffected.Add(new List<LevelComponentObstacle>());
            coinsAffected.Add(new List<Coin>());
            bonusesAffected.Add(new List<BonusBase>());
        }

        // The window is pushed forward by how far the actor moves at its current speed. startDelay
        // shifts its start, and the total strike time stretches its length; e.g. speed 50,
        // startDelay 0.5, delay 0.2 and 3 strikes give offsets 25 and 30.
        float startDistanceMovementOffset = startDelay * Actor.Instance.SpeedController.CurrentSpeed;
        float explosionsDistanceMovementOffset = strikeInfo.ExplosionDelay * strikeInfo.StrikesCount * Actor.Instance.SpeedController.CurrentSpeed;

        float minDistance = strikeInfo.StartDistance + startDistanceMovementOffset;
        float maxDistance = minDistance + strikeInfo.Distance + explosionsDistanceMovementOffset;

        BonusBase[] allBonuses = BonusBase.AllBonuses.ToArray();
        foreach (BonusBase bonus in allBonuses)
        {
            if (bonus.ActualPosition.z > maxDistance) continue;
            if (bonus.ActualPosition.z < minDistance) continue;

            // The bucket index is the item's share of the window times StrikesCount, truncated.
            // With minDistance 30, a span of 90 (Distance 60 plus offset 30) and 3 strikes, z 75
            // gives 45 / 90 * 3 = 1.5, so bucket 1.
            float chunkIdFloat = (bonus.ActualPosition.z - minDistance) / (strikeInfo.Distance + explosionsDistanceMovementOffset) * strikeInfo.StrikesCount;
            int chunkId = (int)chunkIdFloat;

            if(bonusesAffected[chunkId] == null)
            {
                bonusesAffected[chunkId] = new List<BonusBase>();
            }

            bonusesAffected[chunkId].Add(bonus);
        }

        Coin[] allCoins = Coin.AllCoins.ToArray();
        foreach (Coin coin in allCoins)
        {
            if (coin.ActualPosition.z > maxDistance) continue;
            if (coin.ActualPosition.z < minDistance) continue;

            float chunkIdFloat = (coin.ActualPosition.z - minDistance) / (strikeInfo.Distance + explosionsDistanceMovementOffset) * strikeInfo.StrikesCount;
            int chunkId = (int)chunkIdFloat;

            if(coinsAffected[chunkId] == null)
            {
                coinsAffected[chunkId] = new List<Coin>();
            }

            coinsAffected[chunkId].Add(coin);
        }

        foreach (LevelComponentObstacle obstacle in LevelComponentObstacle.AllObstacles)
        {
            // MonsterTruck, TeddyBear and Helicopter skip the window test and bucketing;
            // ExplodeCascade checks them by distance as each strike fires.
            if(obstacle is MonsterTruck || obstacle is TeddyBear || obstacle is Helicopter)
            {
                movableObstacles.Add(obstacle);
                continue;
            }

            if (obstacle.ActualPosition.z > maxDistance) continue;
            if (obstacle.ActualPosition.z < minDistance) continue;

            float chunkIdFloat = (obstacle.ActualPosition.z - minDistance) / (strikeInfo.Distance + explosionsDistanceMovementOffset) * strikeInfo.StrikesCount;
            int chunkId = (int)chunkIdFloat;

            if (obstaclesAffected[chunkId] == null)
            {
                obstaclesAffected[chunkId] = new List<LevelComponentObstacle>();
            }

            obstaclesAffected[chunkId].Add(obstacle);
        }

        PrefabLink[] allPrefabLinks = PrefabLink.AllPrefabLinks.ToArray();
        foreach (PrefabLink prefab in allPrefabLinks)
        {
            // PrefabLinks whose world z lies in the window, ends included, are marked Spawned.
            if (prefab.CachedTransform.position.z <= maxDistance)
            {
                if (prefab.CachedTransform.position.z >= minDistance)
                {
                    prefab.Spawned = true;
                }
            }
        }
    }

    private void FireOnDone()
    {
        if (OnDone != null)
        {
            OnDone();
        }
    }
}
