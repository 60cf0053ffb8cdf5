using System;
using UnityEngine;

/// <summary>
/// Clip and reload timer for a gun. Reload progress only advances while this gun is the one shown,
/// is not paused, and the game is running.
/// </summary>
public abstract class ReloadableGun : Gun
{
    #region Public events
    /// <summary>
    /// Static, so every ReloadableGun instance raises these events, and the arguments do not
    /// identify the gun.
    /// </summary>
    public static event Action OnStartReload;
    /// <summary>
    /// The argument is the isResetLoad value passed to Reload.
    /// </summary>
    public static event Action<bool> OnEndReload;
    #endregion

    #region Protected fields
    /// <summary>
    /// Counts down the remaining reload time. While it is above zero, CanFire is false unless
    /// ShootWithoutReloading is set.
    /// </summary>
    protected float delayFromLastShoot;
    #endregion

    #region Private fields
    private int currentCharger;

    /// <summary>
    /// Shows is gun active or not
    /// </summary>
    private bool isActive;

    private float reloadProgress;
    #endregion

    #region Properties
    /// <summary>
    /// Current charger can't be more than 'charger' and less than 0;
    /// </summary>
    public int CurrentFire
    {
        get
        {
            return currentCharger;
        }
        // Clamped to [0, Charger]. Any write that lands on 0 starts a reload, including
        // subtracting more than is left.
        protected set
        {
            currentCharger = Mathf.Clamp(value, 0, Charger);
            if (currentCharger <= 0)
            {
                StartReload();
            }
        }
    }

    /// <summary>
    /// Charger = default charger + additional charger which could be given from perks
    /// </summary>
    public int Charger { get { return DefaultCharger + AdditionalCharter; } }

    private int DefaultCharger { get { return (int)Parser.GetGunParamByKey(GunParamsKey, GunsParamsEnum.ClipSize); } }

    /// <summary>
    /// Reload duration = default reload duration + reload duration which could be given from perks
    /// </summary>
    public float ReloadDuration { get { return DefaultReloadDuration + RemovedReloadDuration; } }

    /// <summary>
    /// Read from the parser on every access.
    /// </summary>
    private float DefaultReloadDuration { get { return Parser.GetGunParamByKey(GunParamsKey, GunsParamsEnum.ReloadDuration); } }

    /// <summary>
    /// How many additional bullets will have weapon (have to be changed only when player take gun)
    /// </summary>
    public int AdditionalCharter { get; set; }

    /// <summary>
    /// How many time you need to decrease from reload duration (have to be changed only when player take gun)
    /// </summary>
    public float RemovedReloadDuration { get; set; }

    public virtual bool IsActive
    {
        get { return isActive; }
        set
        {
            isActive = value;
        }
    }

    public bool IsPaused { get; private set; }

    /// <summary>
    /// Shows can we shoot now
    /// </summary>
    public virtual bool CanFire
    {
        get
        {
            // ShootWithoutReloading bypasses both the reload delay and the empty clip.
            return (delayFromLastShoot <= 0 && CurrentFire > 0) || ShootWithoutReloading;
        }
    }

    /// <summary>
    /// Actual reload progress;
    /// </summary>
    public float ReloadProgress
    {
        get
        {
            return reloadProgress;
        }
        set
        {
            reloadProgress = value;
        }
    }

    /// <summary>
    /// Shows whether current gun shoots without reloading
    /// </summary>
    public bool ShootWithoutReloading { get { return Implementation.shootWithoutReloading; } }
    #endregion

    #region MonoBehaviour
    protected virtual void Update()
    {
        // Any other gun's timer is frozen, not discarded. It resumes when this gun is shown again.
        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID == GunId && !IsPaused && GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            UpdateState();
        }
    }
    #endregion

    #region Public methods
    public void Pause()
    {
        IsPaused = true;
    }

    public void Unpause()
    {
        IsPaused = false;
    }

    public virtual void Stop()
    {
        IsActive = false;
    }

    /// <summary>
    /// Refills the clip to the current Charger. With ShootWithoutReloading it refills silently and
    /// raises no event.
    /// </summary>
    public void Reload(bool playSound = true, bool isResetLoad = true)
    {
        // With isResetLoad false, a pending delay and progress are kept, so the timer keeps
        // running after the refill.
        if (isResetLoad)
        {
            delayFromLastShoot = 0f;
        }
        CurrentFire = Charger;
        if (!ShootWithoutReloading)
        {
            if (isResetLoad)
            {
                ReloadProgress = 1f;
            }
            if (playSound && GameStateMachine.Instance.CurrentState == GameState.IsRunning)
            {
                SoundsManager.Play("ReloadEnd");
            }
            FireOnEndReload(isResetLoad);
        }
    }

    public float GetDefaultReloadDuration()
    {
        return DefaultReloadDuration;
    }
    #endregion

    #region Virtual methods
    protected virtual void UpdateState()
    {
        // With ShootWithoutReloading the countdown never runs, even though StartReload still set
        // it.
        if (!ShootWithoutReloading)
        {
            if (delayFromLastShoot > 0)
            {
                delayFromLastShoot -= Time.deltaTime;
                // StartReload set the delay to ReloadDuration, so progress rises from 0 to 1.
                // Duration 2 s with 0.5 s left gives 0.75.
                ReloadProgress = 1f - delayFromLastShoot / ReloadDuration;
                if (delayFromLastShoot <= 0)
                {
                    // Uses the defaults: it plays the end sound and resets the delay.
                    Reload();
                }
            }
        }
    }

    protected virtual void StartReload()
    {
        // Set before the flag check, so the value is always the full ReloadDuration, even for guns
        // that shoot without reloading.
        delayFromLastShoot = ReloadDuration;
        if (!ShootWithoutReloading)
        {
            ReloadProgress = 0;
            FireOnStartReload();
        }
    }
    #endregion

    #region Events Methods
    private void FireOnStartReload()
    {
        if (OnStartReload != null)
            OnStartReload();
    }

    private void FireOnEndReload(bool isResetLoad = true)
    {
        if (OnEndReload != null)
            OnEndReload(isResetLoad);
    }
    #endregion
}
