/*
 * Dash ability. While active, the actor's colliders are pushed forward by sensorPosition, bonuses
 * are hidden, dash effects and sounds play, and two voice lines follow after a wait. When it stops
 * outside pause, a coroutine sweeps the stretch ahead in amountOfSteps bands of stepDistance, one
 * band every stepDelay, running each obstacle's dash collision. Moving obstacle types are not
 * banded; those up to 100 units ahead are hit at once when the sweep is built.
 * IsObstacleDestroyFxShouldNotBePlayed stays true from Use until a sweep ends, and
 * PlayDashDestroyFx picks the in-dash or end effect by IsActived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DashAbility : Ability
{
    private const float FADE_FX_LIFETIME = 1.0f;
    private const float DESTROY_START_POSITION = -3.0f;
    private const float DISTANCE_TO_DESTROY_DYNAMIC_OBSTACLES = 100.0f;

    /// <summary>
    /// Extra seconds per level, added to the base duration.
    /// </summary>
    [SerializeField] protected float[] duration;
    [SerializeField] private GameObject dashDestroyFx;
    [SerializeField] private GameObject dashDestroyFxEnd;
    [SerializeField] private GameObject dashIdleFx;
    [SerializeField] private GameObject dashStartFx;
    [SerializeField] private float sensorPosition;
    [SerializeField] private float destroyPhysicsPulseMultiplier;
    [SerializeField] private Vector3 dashDestoyFxOffset;
    [SerializeField] private float stepDistance;
    [SerializeField] private int amountOfSteps;
    [SerializeField] private float stepDelay;
    [SerializeField] private Chunk strikeChunks;
    [SerializeField] private float timeToWaitBeforePlayVoiceover = 2;

    private ParticleSystem[] idleFx;
    private ParticleSystem[] startFx;
    private GameObject dashIdle;
    private GameObject dashStart;

    /// <summary>
    /// Effect objects are cloned from the pool on first access and parented to the actor at its
    /// origin; Unity's overloaded null test also re-creates a clone that was destroyed.
    /// </summary>
    private GameObject DashIdle
    {
        get
        {
            if (dashIdle == null)
            {
                dashIdle = ObjectPoolHelper.Clone(dashIdleFx);
                dashIdle.transform.parent = Actor.Instance.CachedTransform;
                dashIdle.transform.localPosition = Vector3.zero;
            }

            return dashIdle;
        }
    }
    private GameObject DashStart
    {
        get
        {
            if (dashStart == null)
            {
                dashStart = ObjectPoolHelper.Clone(dashStartFx);
                dashStart.transform.parent = Actor.Instance.CachedTransform;
                dashStart.transform.localPosition = Vector3.zero;
            }

            return dashStart;
        }
    }
    /// <summary>
    /// Particle arrays are fetched once from the effect objects and then cached.
    /// </summary>
    private ParticleSystem[] IdleFx
    {
        get
        {
            if (idleFx == null)
            {
                idleFx = DashIdle.GetComponentsInChildren<ParticleSystem>();
            }

            return idleFx;
        }
    }
    private ParticleSystem[] StartFx
    {
        get
        {
            if (startFx == null)
            {
                startFx = DashStart.GetComponentsInChildren<ParticleSystem>();
            }

            return startFx;
        }
    }

    /// <summary>
    /// The offset and the pulse multiplier read as zero whenever the dash is not active.
    /// </summary>
    public Vector3 DashDestoyFxOffset
    {
        get { return IsActived ? dashDestoyFxOffset : Vector3.zero; }
    }

    public float DestroyPhysicsPulseMultiplier
    {
        get { return IsActived ? destroyPhysicsPulseMultiplier : 0; }
    }

    public override float Duration
    {
        get { return base.Duration + duration[Level]; }
    }

    public bool IsObstacleDestroyFxShouldNotBePlayed { get; private set; }

    /// <summary>
    /// Clones one effect for each given transform, under trans's parent, at that transform's
    /// position plus DashDestoyFxOffset. After the dash the offset is zero, so the end effect sits
    /// exactly on the transform.
    /// </summary>
    public void PlayDashDestroyFx(Transform trans, Transform[] transforms)
    {
        if (IsActived)
        {
            foreach (Transform t in transforms)
            {
                Transform fx = ObjectPoolHelper.Clone(dashDestroyFx).transform;
                fx.parent = trans.parent;
                fx.position = t.position + DashDestoyFxOffset;
            }
        }
        else
        {
            foreach (Transform t in transforms)
            {
                Transform fx = ObjectPoolHelper.Clone(dashDestroyFxEnd).transform;
                fx.parent = trans.parent;
                fx.position = t.position + DashDestoyFxOffset;
            }
        }
    }

    protected override void Use()
    {
        base.Use();

        ShowHideFXs(true);
        Profile.Instance.SuperCrashCount += 1;
        IsObstacleDestroyFxShouldNotBePlayed = true;
        // Cancels callbacks left from an earlier Stop, such as the fade that would hide the
        // effects just shown, and any pending voice lines.
        Scheduler.Instance.UnscheduleAllMethodForTarget(this);

        HideBonuses();

        // Moves the actor's collider root forward so collisions register sensorPosition ahead;
        // Stop puts it back at zero.
        Actor.Instance.rootColliders.localPosition = Vector3.forward * sensorPosition;

        ResetFX(StartFx);
        ResetFX(IdleFx);

        PlayInSound();
        PlayRunSound();

        // The second voice line is scheduled from inside the first callback, so it starts the
        // voiceover manager's wait after the first line.
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            VoiceoverManager.Instance.Play("smash-everything");
            float voiceClipDuration = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent("mayhem-mode");
            Scheduler.Instance.CallMethodWithDelay(this, () =>
            {
                VoiceoverManager.Instance.Play("mayhem-mode");
            }, voiceClipDuration);
        }, timeToWaitBeforePlayVoiceover);
    }

    /// <summary>
    /// The sound hooks are virtual so a derived ability can play other sounds.
    /// </summary>
    protected virtual void PlayInSound()
    {
        SoundsManager.Play("MayhemIn");
    }

    protected virtual void PlayRunSound()
    {
        SoundsManager.Play("MayhemRun");
    }

    protected virtual void StopRunSound()
    {
        SoundsManager.Stop("MayhemRun");
    }

    protected virtual void PlayOutSound()
    {
        SoundsManager.Play("MayhemOut");
    }

    protected override void Update()
    {

    }

    protected override void Stop()
    {
        base.Stop();

        Actor.Instance.rootColliders.localPosition = Vector3.zero;
        StopFX(IdleFx, true);
        StopRunSound();

        // When stopped while paused, the sweep, stop animation and out sound are skipped; only the
        // idle effect and run sound are stopped.
        if (!IsPaused)
        {
            StartCoroutine(DestroyCoroutine());
            Actor.Instance.Animator.SetTrigger(Actor.Instance.StopDashHash);
            ResetFX(StartFx);
            PlayOutSound();
        }

        // Hides the start effect and effect objects FADE_FX_LIFETIME later; Use unschedules this
        // if a dash starts again first.
        Scheduler.Instance.CallMethodWithDelay(this, () => {
            StopFX(StartFx, true);
            ShowHideFXs(false);
        }, FADE_FX_LIFETIME);
    }

    private void PlaceChunk()
    {
        // Returns every coin to the pool by iterating a snapshot, then places strikeChunks at z 10
        // on the floor's height.
        Coin[] allCoins = Coin.AllCoins.ToArray();
        foreach (Coin coin in allCoins)
        {
            ObjectPoolHelper.ReturnToPool(coin.gameObject);
        }
        GameLayerController.Instance.coinChunkSpawner.PlaceChunk(new Vector3(0, GameLayerController.Instance.floorChunkSpawner.currentChunk.StartPosition.y, 10.0f), strikeChunks, true);
    }

    protected override void Pause()
    {
        base.Pause();

        PauseFX(IdleFx);
        PauseFX(StartFx);
    }

    protected override void Resume()
    {
        base.Resume();

        PlayFX(IdleFx);
        PlayFX(StartFx);
    }

    private void HideBonuses()
    {
        foreach (BonusBase bonus in BonusBase.AllBonuses)
        {
            bonus.IsHidden = true;
        }
    }

    private void ShowHideFXs(bool show)
    {
        DashIdle.SetActive(show);
        DashStart.SetActive(show);
    }

    public void DestroyAffectedObstacles()
    {
        StartCoroutine(DestroyCoroutine());
    }

    private IEnumerator DestroyCoroutine()
    {
        int currentStep = 0;
        Dictionary<int, List<LevelComponentObstacle>> affectedObstacles = GetAffectedObstacles();
        // Each running pass handles one band and waits stepDelay; while paused it waits a frame
        // without advancing; any other state ends the sweep early and clears the flag.
        while (currentStep < affectedObstacles.Keys.Count)
        {
            if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
            {
                foreach (LevelComponentObstacle obstacle in affectedObstacles[currentStep])
                {
                    // Bands share their edges, so an obstacle on an edge is listed twice; this
                    // check skips it the second time if it is destroyed by then.
                    if (!obstacle.IsDestroyed && !obstacle.IsHidden)
                    {
                        obstacle.ProcessDashCollision(false);
                    }
                }
                currentStep++;
                yield return new WaitForSeconds(stepDelay);
            }
            else if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
            {
                yield return null;
            }
            else
            {
                IsObstacleDestroyFxShouldNotBePlayed = false;
                yield break;
            }
        }

        IsObstacleDestroyFxShouldNotBePlayed = false;
    }

    private Dictionary<int, List<LevelComponentObstacle>> GetAffectedObstacles()
    {
        float stepMin;
        float stepMax;

        Dictionary<int, List<LevelComponentObstacle>> allAffectedObstacles = new Dictionary<int, List<LevelComponentObstacle>>();
        // Copy of AllObstacles taken at call time; the sweep works only on these obstacles.
        List<LevelComponentObstacle> activeObstacles = new List<LevelComponentObstacle>(LevelComponentObstacle.AllObstacles);

        for (int i = 0; i < amountOfSteps; i++)
        {
            allAffectedObstacles.Add(i, new List<LevelComponentObstacle>());
            // Band i covers z from i * stepDistance - 3 to (i + 1) * stepDistance - 3, both ends
            // included; with stepDistance 10, band 0 is -3..7 and band 1 is 7..17.
            stepMin = i * stepDistance + DESTROY_START_POSITION;
            stepMax = (i + 1) * stepDistance + DESTROY_START_POSITION;
            foreach (LevelComponentObstacle obstacle in activeObstacles)
            {
                if(IsObstacleShouldCallProcessDashCollision(obstacle)) continue;

                if (obstacle.ActualPosition.z >= stepMin)
                {
                    if (obstacle.ActualPosition.z <= stepMax)
                    {
                        allAffectedObstacles[i].Add(obstacle);
                    }
                }
            }
        }

        // Moving types are hit right away if 0 < z <= 100. Because StartCoroutine runs the
        // coroutine up to its first yield, this happens inside the call that starts the sweep.
        foreach (LevelComponentObstacle obstacle in activeObstacles)
        {
            if (IsObstacleShouldCallProcessDashCollision(obstacle))
            {
                if (obstacle.ActualPosition.z > 0)
                {
                    if (obstacle.ActualPosition.z <= DISTANCE_TO_DESTROY_DYNAMIC_OBSTACLES)
                    {
                        obstacle.ProcessDashCollision(false);
                    }
                }
            }
        }

        // CrossJointCenterWall and FakeWall are dropped from every band, so the sweep never runs
        // their dash collision.
        for (int i = 0; i < amountOfSteps; i++)
        {
            allAffectedObstacles[i].RemoveAll(delegate (LevelComponentObstacle x)
            {
                return x.ComponentType == LevelComponentType.CrossJointCenterWall || x.ComponentType == LevelComponentType.FakeWall;
            });
        }

        return allAffectedObstacles;
    }

    /// <summary>
    /// True for PinkBear, Helicopter and MonsterTruck, the types hit at once instead of band by
    /// band.
    /// </summary>
    private bool IsObstacleShouldCallProcessDashCollision(LevelComponentObstacle obstacle)
    {
        return obstacle.ComponentType == LevelComponentType.PinkBear ||
               obstacle.ComponentType == LevelComponentType.Helicopter ||
               obstacle.ComponentType == LevelComponentType.MonsterTruck;
    }
}
