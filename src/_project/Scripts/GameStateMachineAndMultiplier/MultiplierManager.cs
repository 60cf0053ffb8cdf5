using System;
using UnityEngine;

/// <summary>
/// Keeps the multiplier between SessionMultiplier (floor) and maxMultiplier and drops it back to
/// the floor when the decay timer runs out.
/// </summary>
public class MultiplierManager : SingletonMonoBehaviour<MultiplierManager>
{
	[SerializeField]
	private int maxMultiplier;
	[SerializeField]
	private int destroyObstacleMultiplier;
	[SerializeField]
	private float timeToDecreaseMultiplier;

	private int sessionMultiplier;
	private int currentMultiplier;
	private bool isDashAbilityActivated;
	private bool isWeaponBonusTimeActivated;
	private Profile cachedProfile;

	private int tempAmount;
	private bool isInitData;

	// the cooldown time for the each next decreasing
	private float currentDecreasingTime;
	private float nextTimeToDecreaseMultiplier;
	private bool isMultiplierDecreasing;

	public static event Action OnCurrentMultiplierChanged;
	public static event Action OnSessionMultiplierChanged;

	// cached profile
	private Profile CachedProfile
	{
		get
		{
			if (cachedProfile == null)
			{
				cachedProfile = Profile.Instance;
			}
			return cachedProfile;
		}
	}
	// the flag wich indicates whether a weapon time has been activated right now
	public bool IsWeaponBonusTimeActivated
	{
		get
		{
			return isWeaponBonusTimeActivated;
		}
		set
		{
			isWeaponBonusTimeActivated = value;
			// With the weapon bonus the decay window grows, e.g. 3 + 2 = 5 seconds, and the
			// countdown restarts from the new length.
			nextTimeToDecreaseMultiplier = value ? timeToDecreaseMultiplier + BonusWeaponTimeToDecreaseMultiplier : timeToDecreaseMultiplier;
			ResetDecreasingTimer();
		}
	}

	// returns a flag indicating whether next distance to play is without obstacle or not
	private bool IsDistanceWithoutObstacles
	{
		get
		{
			// flag wich indicates that there is without obstacles
			bool isWithoutObstacles = true;
			// distance we need to check
			float currentDistance = currentDecreasingTime * SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed;
			// there we check whether there be obstacles or not
			foreach (var component in LevelComponentObstacle.AllObstacles)
			{
				if (component != null && !component.IsHidden)
				{
					// if there is an obstacle not far away from current position throw it so we decrease multiplier
					if (component.ActualPosition.z <= currentDistance)
					{
						isWithoutObstacles = false;
						break;
					}
				}
			}
			return isWithoutObstacles;
		}
	}

	// available for BonusTimeWeapon
	public float BonusWeaponTimeToDecreaseMultiplier { get; set; }
	// an initial weapon's multiplier for using with preLaunch Boosters
	public int CurrentWeaponMultiplier { get; set; }
	// returns a curent multiplier
	public int CurrentMultiplier
	{
		get
		{
			// The stored value may lag behind the floor, e.g. stored 1, session 3, max 10 reads as
			// 3.
			return Mathf.Clamp(currentMultiplier, SessionMultiplier, maxMultiplier);
		}
		set
		{
			// Capped at max, then raised to the floor, e.g. value 12, max 10, session 3 gives 10.
			// Only increases are logged to missions, as the difference.
			int newMultiplier = Mathf.Max(Mathf.Min(value, maxMultiplier), SessionMultiplier);
			if (newMultiplier != currentMultiplier)
			{
				if (newMultiplier > currentMultiplier)
				{
					SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Use, newMultiplier - currentMultiplier, MissionEventKey.Multiplier);
				}
				currentMultiplier = newMultiplier;
				// keep a max multiplier with current profile
				if (currentMultiplier > CachedProfile.CurrentMaxMultiplier)
				{
					CachedProfile.CurrentMaxMultiplier = currentMultiplier;
				}
				// Every change restarts the decay window, so each gain buys a full countdown.
				ResetDecreasingTimer();
				FireOnCurrentMultiplierChanged();
			}
		}
	}
	// Increases the current multiplier and a decreasing timer
	public void IncreaseCurrentMultiplier(int multiplierAmount, float bonusTimeToAdd = 0f)
	{
		CurrentMultiplier = currentMultiplier + multiplierAmount;
		// Bonus time is added after the setter, because the setter resets the timer and would
		// discard it. At max the setter changes nothing and the bonus still stacks.
		currentDecreasingTime += bonusTimeToAdd;
	}

	// a session multiplier is a value clamped to minimum multiplier, so we cannot decrease a multiplier below the session multiplier
	public int SessionMultiplier
	{
		get
		{
			return sessionMultiplier;
		}
		private set
		{
			sessionMultiplier = value;
			FireOnSessionMultiplierChanged();
		}
	}

	// normalized timer for for changing a multiplier while flying (for HUD)
	public float MultiplierDecreasingProgress { get; private set; }
	// a combo value
	public int Combo
	{
		get
		{
			// Amount above the floor, e.g. 7 - 3 = 4.
			return Mathf.Min(currentMultiplier - SessionMultiplier, maxMultiplier);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		nextTimeToDecreaseMultiplier = timeToDecreaseMultiplier;
		IsWeaponBonusTimeActivated = false;
	}

	private void OnEnable()
	{
		Actor.RunStartedEvent += Actor_RunStartedEvent;
		Actor.FullHitEvent += Actor_FullHitEvent;
		Actor.ResurrectEvent += Actor_ResurrectEvent;
		Actor.ResetToStartEvent += ResetToStartEvent;
		BoosterShopItem.OnQuickMultiplierActivated += PreGameBoosterView_OnQuickMultiplierActivated;
		LevelComponentObstacle.OnDestroyed += LevelComponentObstacle_OnDestroyed;
	}

	private void OnDisable()
	{
		Actor.RunStartedEvent -= Actor_RunStartedEvent;
		Actor.FullHitEvent -= Actor_FullHitEvent;
		Actor.ResurrectEvent -= Actor_ResurrectEvent;
		Actor.ResetToStartEvent -= ResetToStartEvent;
		BoosterShopItem.OnQuickMultiplierActivated -= PreGameBoosterView_OnQuickMultiplierActivated;
		LevelComponentObstacle.OnDestroyed -= LevelComponentObstacle_OnDestroyed;
	}

	private void Update()
	{
		// Decay runs only while the game is running, decay is enabled, the multiplier is above the
		// floor and an obstacle is within reach; on a clear stretch the timer holds.
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning && isMultiplierDecreasing && CurrentMultiplier > SessionMultiplier && !IsDistanceWithoutObstacles)
		{
			currentDecreasingTime -= Time.deltaTime;
			if (currentDecreasingTime > 0f)
			{
				// Normalized for the HUD, e.g. 1.5 / 3 = 0.5.
				MultiplierDecreasingProgress = currentDecreasingTime / nextTimeToDecreaseMultiplier;
			}
			else
			{
				// On expiry the multiplier falls straight to SessionMultiplier, not one step at a
				// time.
				ResetMultiplier();
			}
		}
	}

	private void ResetMultiplier()
	{
		MultiplierDecreasingProgress = 0f;
		ResetDecreasingTimer();
		ResetStartCurrentMultiplier();
	}

	private void ResetDecreasingTimer()
	{
		currentDecreasingTime = nextTimeToDecreaseMultiplier;
	}

	private void FireOnCurrentMultiplierChanged()
	{
		if (OnCurrentMultiplierChanged != null)
		{
			OnCurrentMultiplierChanged();
		}
	}

	private void FireOnSessionMultiplierChanged()
	{
		if (OnSessionMultiplierChanged != null)
		{
			OnSessionMultiplierChanged();
		}
	}

	#region Event Handlers
	private void Actor_RunStartedEvent()
	{
		MultiplierDecreasingProgress = 0f;
		isInitData = true;
		// Floor = weapon + base booster + any quick boost stored before the run, e.g. 1 + 2 + 3 =
		// 6.
		SessionMultiplier = CurrentWeaponMultiplier + SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.BaseMultiplier).CurrentBoostValue + tempAmount;
		ResetStartCurrentMultiplier();
		ResetDecreasingTimer();
		isMultiplierDecreasing = true;
		if (OnCurrentMultiplierChanged != null)
		{
			OnCurrentMultiplierChanged();
		}
	}

	//because all events executed event start (RunstreatEvent is after start)
	public void InitMultiplierInit()
	{
		// Until RunStartedEvent sets isInitData again, quick boosts go into tempAmount instead of
		// SessionMultiplier.
		isInitData = false;
		tempAmount = 0;
		currentMultiplier = CurrentWeaponMultiplier + SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.BaseMultiplier).CurrentBoostValue;
		SessionMultiplier = 1;
	}

	private void ResetStartCurrentMultiplier()
	{
		CurrentMultiplier = SessionMultiplier;
	}

	/// <summary>
	/// Decay stops after a full hit and restarts with a full window on resurrection.
	/// </summary>
	private void Actor_FullHitEvent()
	{
		isMultiplierDecreasing = false;
	}

	private void Actor_ResurrectEvent()
	{
		ResetDecreasingTimer();
		isMultiplierDecreasing = true;
	}

	private void ResetToStartEvent()
	{
		isMultiplierDecreasing = false;
	}

	// a preLaunch booster event handler (they operate before run starts) we can proceed SessionMultiplier event only here
	private void PreGameBoosterView_OnQuickMultiplierActivated(int amount)
	{
		// Before run data is initialised the amount is stored, replacing rather than adding, so
		// only the last pre-run boost is kept.
		if (isInitData)
		{
			SessionMultiplier += amount;
			if (OnCurrentMultiplierChanged != null)
			{
				OnCurrentMultiplierChanged();
			}
		}
		else
		{
			tempAmount = amount;
		}
		ResetStartCurrentMultiplier();
	}

	private void LevelComponentObstacle_OnDestroyed()
	{
		IncreaseCurrentMultiplier(destroyObstacleMultiplier);
	}
	#endregion
}
