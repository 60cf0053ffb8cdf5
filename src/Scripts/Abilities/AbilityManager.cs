/*
 * Finds the Ability components on this object's direct children and acts on them as a group. Typed
 * getters look up one ability by its AbilityType. Serialize and Deserialize move every ability's
 * level to and from a list of one-entry dictionaries keyed by preference name. The stop, pause and
 * unpause calls sweep the set with a bit filter. While enabled, it pauses every ability on any
 * game state other than IsRunning and unpauses them on IsRunning, and abilities call back into
 * CheckForAllUpgradedPowerUps whenever their level changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityManager : SingletonMonoBehaviour<AbilityManager>
{
    /// <summary>
    /// This inspector list is separate from the child abilities, and only this list decides whether
    /// every power-up counts as fully upgraded.
    /// </summary>
    [SerializeField]
    private List<Ability> allPowerUps;

    private Ability[] abilities;
    private GoldenRain goldenRainAbility;
    private MagnetAbility magnetAbility;
    private MarketCartAbility marketCartAbility;
    private AirStrikeAbility airStrikeAbility;
    private MonsterTrunkAbility monsterTrunkAbility;
    private TenkAbility tenkAbility;
	private DashAbility dashAbility;
    private SecondWind secondWindAbility;
	private SuperGunAbility superGunAbility;

    /// <summary>
    /// The array is built once, on first access, from the first Ability component on each direct
    /// child, in child order. Because it stays cached, children added or removed afterwards are not
    /// seen.
    /// </summary>
    private Ability[] Abilities
    {
        get
        {
            if (this.abilities == null)
            {
                List<Ability> allAbilities = new List<Ability>();
                foreach (Transform child in this.transform)
                {
                    Ability ab = child.GetComponent<Ability>();
                    if (ab != null)
                    {
                        allAbilities.Add(ab);
                    }
                }

                this.abilities = allAbilities.ToArray();
            }

            return this.abilities;
        }
    }

    /// <summary>
    /// Each typed getter caches its result. If no child has the type, or the found component is not
    /// of the cast type, the cache stays null and the search runs again on the next call.
    /// </summary>
    public GoldenRain GoldenRainAbility
    {
        get
        {
            if (this.goldenRainAbility == null)
            {
                this.goldenRainAbility = this.GetAbilityOfType(AbilityType.GoldenRain) as GoldenRain;
            }

            return this.goldenRainAbility;
        }
    }

    public MagnetAbility MagnetAbility
    {
        get
        {
            if (this.magnetAbility == null)
            {
                this.magnetAbility = this.GetAbilityOfType(AbilityType.Magnet) as MagnetAbility;
            }

            return this.magnetAbility;
        }
    }

    public MarketCartAbility MarketCartAbility
    {
        get
        {
            if (this.marketCartAbility == null)
            {
                this.marketCartAbility = this.GetAbilityOfType(AbilityType.MarketCart) as MarketCartAbility;
            }

            return this.marketCartAbility;
        }
    }

    public MonsterTrunkAbility MonsterTrunkAbility
    {
        get
        {
            if (this.monsterTrunkAbility == null)
            {
                this.monsterTrunkAbility = this.GetAbilityOfType(AbilityType.MonsterTrunk) as MonsterTrunkAbility;
            }

            return this.monsterTrunkAbility;
        }
    }

    public TenkAbility TenkAbility
    {
        get
        {
            if (this.tenkAbility == null)
            {
                this.tenkAbility = this.GetAbilityOfType(AbilityType.Tank) as TenkAbility;
            }

            return this.tenkAbility;
        }
    }

    public AirStrikeAbility AirStrikeAbility
    {
        get
        {
            if (this.airStrikeAbility == null)
            {
                this.airStrikeAbility = this.GetAbilityOfType(AbilityType.AirStrike) as AirStrikeAbility;
            }

            return this.airStrikeAbility;
        }
    }

    public DashAbility DashAbility
    {
        get
        {
            if (this.dashAbility == null)
            {
                this.dashAbility = this.GetAbilityOfType(AbilityType.Dash) as DashAbility;
            }

            return this.dashAbility;
        }
    }

    public SecondWind SecondWindAbility
    {
        get
        {
            if (this.secondWindAbility == null)
            {
                this.secondWindAbility = this.GetAbilityOfType(AbilityType.SecondWind) as SecondWind;
            }

            return this.secondWindAbility;
        }
    }

    public SuperGunAbility SuperGunAbility
    {
        get
        {
            if (this.superGunAbility == null)
            {
                this.superGunAbility = this.GetAbilityOfType(AbilityType.SuperGun) as SuperGunAbility;
            }

            return this.superGunAbility;
        }
    }

	/// <summary>
	/// The event is static, so the handler must be removed in OnDisable; otherwise a disabled or
	/// destroyed manager would keep receiving state changes.
	/// </summary>
	private void OnEnable()
	{
        GameStateMachine.StateChanged += this.HandleStateChanged;
	}

	private void OnDisable()
	{
        GameStateMachine.StateChanged -= this.HandleStateChanged;
	}

	/// <summary>
	/// Produces one single-entry dictionary per ability, mapping its AbilityPrefsName to its Level.
	/// Reading Level first loads the stored value if it has not been loaded yet.
	/// </summary>
	public List<Dictionary<string, int>> Serialize()
	{
		List<Dictionary<string, int>> serializedData = new List<Dictionary<string, int>>();

		foreach (Ability ab in this.Abilities)
		{
			Dictionary<string, int> currentData = new Dictionary<string, int>();
			currentData.Add(ab.AbilityPrefsName, ab.Level);
			serializedData.Add(currentData);
		}

		return serializedData;
	}

	/// <summary>
	/// Writes every key/value pair to preferences, saves, then calls OnLoad on each ability so its
	/// level is read back from the values just written; reversing that order would load stale
	/// levels. Keys that match no ability are still stored.
	/// </summary>
	public void Deserialize(List<Dictionary<string, int>> serializedBoosters)
	{
		foreach (Dictionary<string, int> booster in serializedBoosters)
		{
			foreach (KeyValuePair<string, int> booster_current in booster)
			{
				CustomPlayerPrefs.SetInt(booster_current.Key, System.Convert.ToInt32(booster_current.Value), false);
			}
		}

		CustomPlayerPrefs.Save();

		foreach (Ability ab in this.Abilities)
		{
			// OnLoad sets the level field directly, so no OnLevelChanged event or upgrade mission
			// logging happens here.
			ab.OnLoad();
		}
	}

    /// <summary>
    /// Returns the first ability, in child order, whose Type equals the argument exactly, or null
    /// when none matches.
    /// </summary>
    public Ability GetAbilityOfType(AbilityType type)
    {
        foreach (Ability ab in this.Abilities)
        {
            if (ab.Type == type)
            {
                return ab;
            }
        }

        return null;
    }

    /// <summary>
    /// Abilities whose Type shares any bit with filter are left alone; with a filter of no bits,
    /// every ability is stopped. For example, with filter Magnet an active magnet ability keeps
    /// running and the rest stop. The market cart timer is stopped whatever the filter is.
    /// </summary>
    public void StopAbilities(AbilityType filter = AbilityType.None)
    {
        foreach (Ability ab in this.Abilities)
        {
            if ((ab.Type & filter) == 0)
            {
                ab.IsActived = false;
            }
        }

        MarketCarttPowerUp.Instance.TimerStop();
    }

    /// <summary>
    /// Uses the same filter rule as StopAbilities. IsPaused only takes effect on active abilities,
    /// so inactive ones are untouched.
    /// </summary>
    public void PauseAbilities(AbilityType filter = AbilityType.None)
    {
        foreach (Ability ab in this.Abilities)
        {
            if ((ab.Type & filter) == 0)
            {
                ab.IsPaused = true;
            }
        }
    }

    public void UnpauseAbilities(AbilityType filter = AbilityType.None)
    {
        foreach (Ability ab in this.Abilities)
        {
            if ((ab.Type & filter) == 0)
            {
                ab.IsPaused = false;
            }
        }
    }

    /// <summary>
    /// Returns at the first power-up below its MaxLevel. Only when every listed one is at its max
    /// is a single AllPowerUps upgrade event logged, and an empty list logs the event too.
    /// </summary>
    public void CheckForAllUpgradedPowerUps()
    {
        foreach (Ability ability in this.allPowerUps)
        {
            if (ability.Level != ability.MaxLevel)
            {
                return;
            }
        }

        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Upgrade, 1, MissionEventKey.AllPowerUps);
    }

    /// <summary>
    /// Every state other than IsRunning counts as a pause, and both branches use the no-bit default
    /// filter.
    /// </summary>
    private void HandleStateChanged(GameState newState)
    {
        if (newState == GameState.IsRunning)
        {
            this.UnpauseAbilities();
        }
        else
        {
            this.PauseAbilities();
        }
    }
}
