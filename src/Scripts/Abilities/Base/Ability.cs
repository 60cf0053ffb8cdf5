/*
 * Base for a timed power-up. Activation starts a countdown of Duration seconds, Update counts it
 * down while not paused and deactivates the ability at zero, and a repeat activation while active
 * adds another Duration. Activation, stop, pause and resume each run a virtual hook that
 * subclasses extend and raise C# events; activation and stop also send a NotificationCenter
 * message named by prefix plus type. The upgrade level is loaded lazily from CustomPlayerPrefs,
 * and setting it saves it, logs mission progress and asks AbilityManager to check whether all
 * power-ups are maxed.
 */
using System;

using UnityEngine;

public abstract class Ability : MonoBehaviour
{
    /// <summary>
    /// Joined with the type's enum name, such as OnActivated_Magnet, to form the notification name
    /// sent when the ability activates; ON_STOPPED_KEY works the same way on stop.
    /// </summary>
    public const string ON_ACTIVATED_KEY = "OnActivated_";
    public const string ON_STOPPED_KEY = "OnStopped_";

    /// <summary>
    /// The maxed upgrade
    /// </summary>
    protected const string BOOSTER_MAXED = "upgrade.booster.maxed";

    [SerializeField]
    private AbilityType type;

    [SerializeField]
    private int level;

    [SerializeField]
    private int maxLevel = 5;

    [SerializeField]
    private MissionEventKey missionKey;

    private bool isActivated;

    private bool isPaused;

    /// <summary>
    /// Guards the lazy load in Level. Both the loader and the setter set it true, so an explicitly
    /// set level is not later overwritten from preferences.
    /// </summary>
    private bool isAbilityPrefsLoaded;

    private float timeLeft;

    public event Action OnActivated;
    public event Action OnStopped;
    public event Action OnPaused;
    public event Action OnResumed;
    public event Action OnLevelChanged;

    /// <summary>
    /// The key comes from the GameObject name, so two abilities on objects with the same name share
    /// one stored level.
    /// </summary>
    public string AbilityPrefsName
    {
        get
        {
            return "level_" + this.name;
        }
    }

    public virtual float TimerTime
    {
        get { return this.Duration; }
    }

    /// <summary>
    /// Reads 0 whenever the ability is inactive, even if a stale value remains. Writes are ignored
    /// unless the ability is active and the value is above zero, so TimeLeft cannot be used to end
    /// an ability early.
    /// </summary>
    public virtual float TimeLeft
    {
        get
        {
            if (this.isActivated)
            {
                return this.timeLeft;
            }
            else
            {
                return 0;
            }
        }

        set
        {
            if (this.isActivated && value > 0f)
            {
                this.timeLeft = value;
            }
        }
    }

    /// <summary>
    /// The setter only acts on a real change: it raises OnLevelChanged, then CheckUpgradeLevel
    /// saves the value and logs upgrade progress.
    /// </summary>
    public int Level
    {
        get
        {
            if (!this.isAbilityPrefsLoaded)
            {
                this.LoadAbilityData();
            }

            return this.level;
        }

        set
        {
            this.isAbilityPrefsLoaded = true;
            if (this.level != value)
            {
                this.level = value;
                if (this.OnLevelChanged != null)
                {
                    this.OnLevelChanged();
                }

                this.CheckUpgradeLevel();
            }
        }
    }

    public bool CanMakeUpgrade
    {
        get
        {
            return this.Level < this.maxLevel;
        }
    }

    /// <summary>
    /// BonusDuration is static and shared by every ability; for example, a bonus of 2 and an
    /// additional 8 give a 10-second run.
    /// </summary>
    public virtual float Duration
    {
        get
        {
            return BonusDuration + AdditionalDuration;
        }
    }

    public float AdditionalDuration { get; set; }

    public static float BonusDuration { get; set; }

    public AbilityType Type
    {
        get
        {
            return this.type;
        }
    }

    public int MaxLevel
    {
        get { return this.maxLevel; }
    }

    /// <summary>
    /// Off to on calls Use, on to off calls Stop and clears the pause flag, on to on calls
    /// SecondUse, and off to off does nothing. Because isActivated is already false when IsPaused
    /// is cleared, the flag is reset without calling Resume or raising OnResumed.
    /// </summary>
    public bool IsActived
    {
        get { return this.isActivated; }

        set
        {
            if (this.isActivated != value)
            {
                this.isActivated = value;
                if (value)
                {
                    this.Use();
                }
                else
                {
                    this.Stop();

                    this.IsPaused = false;
                }
            }
            else if (this.isActivated && value)
            {
                this.SecondUse();
            }
        }
    }

    /// <summary>
    /// Only an active ability can pause or resume. Setting this on an inactive ability just forces
    /// the flag to false, with no hook or event.
    /// </summary>
    public bool IsPaused
    {
        get
        {
            return this.isPaused;
        }

        set
        {
            if (this.IsActived && this.isPaused != value)
            {
                this.isPaused = value;
                if (value)
                {
                    this.Pause();
                }
                else
                {
                    this.Resume();
                }
            }
            else if (!this.IsActived)
            {
                this.isPaused = false;
            }
        }
    }

    /// <summary>
    /// Only air strike, golden rain and magnet log a type-specific upgrade event. Every type then
    /// saves its level and triggers the all-upgraded check.
    /// </summary>
    private void CheckUpgradeLevel()
    {
        switch (this.type)
        {
            case AbilityType.AirStrike:
                SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Upgrade, 1f, MissionEventKey.AirStrike);
                break;

            case AbilityType.GoldenRain:
                SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Upgrade, 1f, MissionEventKey.GoldenRain);
                break;

            case AbilityType.Magnet:
                SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Upgrade, 1f, MissionEventKey.Magnet);
                break;
        }

        this.SaveAbilityPlayerPrefs();
        SingletonMonoBehaviour<AbilityManager>.Instance.CheckForAllUpgradedPowerUps();
    }

    /// <summary>
    /// For example, with 0.01 seconds left and a 0.016-second frame, timeLeft goes to -0.006, is
    /// clamped to 0, and setting IsActived to false runs Stop.
    /// </summary>
    protected virtual void Update()
    {
        if (this.IsActived && !this.IsPaused)
        {
            this.timeLeft -= Time.deltaTime;
            if (this.timeLeft < 0f)
            {
                this.timeLeft = 0f;
                this.IsActived = false;
            }
        }
    }

    /// <summary>
    /// Unlike the Level setter, this reload raises no events and saves nothing.
    /// </summary>
    public void OnLoad()
    {
        this.LoadAbilityData();
    }

    protected virtual void LoadAbilityData()
    {
        this.level = CustomPlayerPrefs.GetInt(this.AbilityPrefsName);
        this.isAbilityPrefsLoaded = true;
    }

    public virtual string UpdateShopDescription()
    {
        return string.Empty;
    }

    /// <summary>
    /// Clearing before Play restarts the effects from an empty state instead of continuing the
    /// existing particles.
    /// </summary>
    public static void ResetFX(ParticleSystem[] particleSystems)
    {
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.Clear();
            particleSystem.Play();
        }
    }

    /// <summary>
    /// With cleanup, the particles of child systems are cleared as well, so the effect vanishes at
    /// once instead of fading out.
    /// </summary>
    public static void StopFX(ParticleSystem[] particleSystems, bool cleanup)
    {
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.Stop();
            if (cleanup)
            {
                particleSystem.Clear(true);
            }
        }
    }

    public static void PlayFX(ParticleSystem[] particleSystems)
    {
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.Play();
        }
    }

    public static void PauseFX(ParticleSystem[] particleSystems)
    {
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.Pause(true);
        }
    }

    /// <summary>
    /// Resets the countdown to a full Duration and logs one use before listeners are told. A
    /// subclass override that skips the base call leaves timeLeft at its previous value.
    /// </summary>
    protected virtual void Use()
    {
        this.timeLeft = this.Duration;
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Use, 1f, this.missionKey);
        this.FireOnActivatedEvent();
    }

    /// <summary>
    /// Extends the countdown rather than resetting it: 3 seconds left plus a 10-second Duration
    /// gives 13. A use is logged, but no OnActivated event or notification is raised.
    /// </summary>
    protected virtual void SecondUse()
    {
        this.timeLeft = this.timeLeft + this.Duration;
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Use, 1f, this.missionKey);
    }

    /// <summary>
    /// Pause, Resume and Stop act on every Scheduler call registered with this ability as target,
    /// so delayed subclass work follows the ability's state; Stop cancels those calls outright.
    /// </summary>
    protected virtual void Pause()
    {
        SingletonMonoBehaviour<Scheduler>.Instance.PauseAllMethodForTarget(this);
        this.FireOnPausedEvent();
    }

    protected virtual void Resume()
    {
        SingletonMonoBehaviour<Scheduler>.Instance.UnpauseAllMethodForTarget(this);
        this.FireOnResumedEvent();
    }

    protected virtual void Stop()
    {
        SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleAllMethodForTarget(this);
        this.FireOnStoppedEvent();
    }

    /// <summary>
    /// Reads Level rather than the field; by this point the setter has marked preferences as
    /// loaded, so this read cannot trigger a reload.
    /// </summary>
    private void SaveAbilityPlayerPrefs()
    {
        CustomPlayerPrefs.SetInt(this.AbilityPrefsName, this.Level, true);    
    }

    private void FireOnActivatedEvent()
    {
        if (this.OnActivated != null)
        {
            this.OnActivated();
        }

        NotificationCenter.Invoke(ON_ACTIVATED_KEY + this.type);
    }

    private void FireOnStoppedEvent()
    {
        if (this.OnStopped != null)
        {
            this.OnStopped();
        }

        NotificationCenter.Invoke(ON_STOPPED_KEY + this.type);
    }

    private void FireOnPausedEvent()
    {
        if (this.OnPaused != null)
        {
            this.OnPaused();
        }
    }

    private void FireOnResumedEvent()
    {
        if (this.OnResumed != null)
        {
            this.OnResumed();
        }
    }
}
