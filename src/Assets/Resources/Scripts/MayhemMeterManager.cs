/*
 * Tracks a rage meter that AddMayhemPoints fills during a run. Once the meter is full, Update
 * turns on the dash ability as a timed mayhem phase. Thresholds and timing come from remote config
 * through SwrveCustomResourceManager, with the serialized fields as fallbacks. During the dash the
 * meter drains only while a visible obstacle lies within a distance derived from the remaining
 * time and the current speed. When the meter nears empty, StopMayhem ends the dash, reloads the
 * current weapon and raises the next threshold, up to a capped number of times; the actor's reset
 * event restores the base threshold.
 */
using UnityEngine;

public class MayhemMeterManager : SingletonMonoBehaviour<MayhemMeterManager>
{
    /// <summary>
    /// Config keys read under GAME_CONFIG_RES_KEY. The serialized fields below are used when a key
    /// is missing.
    /// </summary>
    private const string DURATION_KEY = "game.mayhem.duration";
    private const string RAGE_KEY = "game.mayhem.rage";
    private const string INCREASE_COOF_KEY = "game.mayhem.incCoof";
    private const string INCREASE_MAX_COUNT_KEY = "game.mayhem.increase.max.cont";


    [SerializeField]
    private float mayhemDuration = 10f;
    [SerializeField]
    private float mayhemRageValue = 1850f;
    [SerializeField]
    private float increaseCoof = 1.4f;
    [SerializeField]
    private int increaseMaxCount = 4;

    /// <summary>
    /// Set by StartMayhem and used as the divisor in MayhemElapsedTime.
    /// </summary>
    private float realDuration;
    private float mayhemAmount;
    private float mayhemElapsed;
    /// <summary>
    /// This run's threshold. It starts at MayhemRageValue and is multiplied after each finished
    /// mayhem: 1850, 2590, 3626, 5076.4, 7106.96, then it stays there after four increases.
    /// </summary>
    private float currentRunRageValue;
    private int currentIncreaseCount;

    private const float EPSILON = 0.01f;

    /// <summary>
    /// Extra seconds added to the configured mayhem duration.
    /// </summary>
    public float WeaponMayhemDuration { get; set; }

    /// <summary>
    /// Meter divided by the current threshold; for example 925 of 1850 gives 0.5.
    /// </summary>
    public float MayhemProgress { get { return mayhemAmount / CurrentRunRageValue; } }

	private float MayhemDuration
	{
		get
		{
            return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, DURATION_KEY, mayhemDuration) + WeaponMayhemDuration;
		}
	}

    private float MayhemRageValue
    {
        get
        {
			return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, RAGE_KEY, mayhemRageValue);
        }
    }

    private float IncreaseCoof
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, INCREASE_COOF_KEY, increaseCoof);
        }
    }

    private int IncreaseMaxCount
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, INCREASE_MAX_COUNT_KEY, increaseMaxCount);
        }
    }

    public float CurrentRunRageValue
    {
        get
        {
            return currentRunRageValue;
        }
    }

    public bool IsMayhemStarted { get; private set; }


    /// <summary>
    /// Returns the remaining fraction of the phase: 1 at start and 0 once mayhemElapsed reaches
    /// realDuration. For example, 2.5 elapsed of 10 gives 0.75.
    /// </summary>
    private float MayhemElapsedTime
    {
        get
        {
            return 1f - Mathf.Clamp(mayhemElapsed / realDuration, 0f, 1f);
        }
    }

    private bool IsDistanceWithObstacles
    {
        get
        {
            // Distance is the remaining fraction times the current speed. The check is true when
            // any non-hidden obstacle's absolute z is at or below it.
            float distance = MayhemElapsedTime * SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed;

            foreach (var obstacle in LevelComponentObstacle.AllObstacles)
            {
                if (obstacle != null && !obstacle.IsHidden)
                {
                    Vector3 pos = obstacle.ActualPosition;
                    if (pos.z <= distance)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }



    private void Update()
    {
        // Nothing happens outside IsRunning or before AbilityManager exists.
        if (GameStateMachine.Instance && GameStateMachine.Instance.CurrentState == GameState.IsRunning && SingletonMonoBehaviour<AbilityManager>.InstanceIfExist)
        {
            if (SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived)
            {
                if (IsDistanceWithObstacles)
                {
                    // Time advances at 1.25 times real time, so a 10 s phase drains in 8 s of time
                    // with an obstacle present. The meter is then recomputed as threshold times
                    // the remaining fraction.
                    mayhemElapsed += Time.deltaTime * 1.25f;
                    mayhemAmount = CurrentRunRageValue * MayhemElapsedTime;
                    if (mayhemAmount < EPSILON)
                    {
                        StopMayhem();
                    }
                }
            }
            else
            {
				// Outside a dash, a full meter starts mayhem unless DebugGUI has autoDashDisabled
				// set.
				if (mayhemAmount >= CurrentRunRageValue && !SingletonMonoBehaviour<DebugGUI>.Instance.autoDashDisabled)
                {
                    StartMayhem();
                }
            }
        }
    }

    public void StartMayhemTest()
    {
        // Fills the meter so that the next Update starts mayhem.
        mayhemAmount = CurrentRunRageValue;
    }

    private void Start()
    {
        // Sets the first threshold before any reset event arrives.
        Handler_Actor_ResetToStartEvent();
    }

    private void OnEnable()
    {
        Actor.ResetToStartEvent += Handler_Actor_ResetToStartEvent;
    }

    private void OnDisable()
    {
        Actor.ResetToStartEvent -= Handler_Actor_ResetToStartEvent;
    }

    public void AddMayhemPoints(float value)
    {
        // Points are ignored while any of these hold: full collision, an active tutorial, an
        // active dash, second wind or super gun ability, an unfinished first-launch flow, or all
        // stars already earned for the mission.
        if (!SingletonMonoBehaviour<Actor>.Instance.isFullCollided &&
            !SingletonMonoBehaviour<TutorialManager>.Instance.IsActive &&
            !SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived &&
            !SingletonMonoBehaviour<AbilityManager>.Instance.SecondWindAbility.IsActived &&
            !SingletonMonoBehaviour<AbilityManager>.Instance.SuperGunAbility.IsActived &&
            FirstLaunchSpawner.IsFirstLaunchFlowCompleted &&
            !SingletonMonoBehaviour<MissionManager>.Instance.EarnedAllStarsForCurrentMission)
        {
            mayhemAmount += value;
        }
    }

    public void RemoveAllMayhemPoints()
    {
        mayhemAmount = 0;
    }

    public void StopMayhem()
    {
        // Does nothing unless a mayhem phase is running. The meter itself is not cleared here.
        if (IsMayhemStarted)
        {
            // Raises the threshold at most IncreaseMaxCount times per run, counted from the last
            // actor reset.
            if (currentIncreaseCount < IncreaseMaxCount)
            {
                ++currentIncreaseCount;
                currentRunRageValue *= IncreaseCoof;
            }

            IsMayhemStarted = false;

            SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived = false;
            SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.Reload(false, true);
        }
    }

    private void Handler_Actor_ResetToStartEvent()
    {
        currentIncreaseCount = 0;
        currentRunRageValue = MayhemRageValue;
    }

    private void StartMayhem()
    {
        SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived = true;
        // realDuration works out to MayhemDuration, because DashSpeed cancels. For example, 10 s
        // of config plus 2 s of weapon bonus gives 12.
        var multX = MayhemDuration * SingletonMonoBehaviour<Actor>.Instance.SpeedController.DashSpeed;
        //A = S / V
        realDuration = multX / SingletonMonoBehaviour<Actor>.Instance.SpeedController.DashSpeed;

        mayhemElapsed = 0;
        IsMayhemStarted = true;
    }
}
