/*
 * Abstract base for guns that use ammunition. It tracks the magazine count, decides whether a shot
 * may go out, and spawns pooled bullets from the current rig's muzzles. A shot request enters
 * through ShootBySingleMode or ShootByBurstMode and passes through TryToShoot, which may defer it
 * until a slide ends; UpdateState picks a deferred shot up later. Shoot then picks the sound and
 * clamps the round count, and FireBullets schedules one CreateBullet per round and deducts the
 * ammo. Every ammo change goes through CurrentAmmoCount, which raises OnAmmoChanged and, at zero,
 * the no-ammo signals. Subclasses supply InitializeShootingtSound, which Start calls after the
 * base start-up.
 */
using UnityEngine;
using System.Collections;
using System;

public abstract class ShootingGun : ReloadableGun, ITreasureChestCoinsMultiplier
{

	public static float DEFAULT_WEAPON_TIME_TO_DECREASE_MULTIPLIER = 6.5f;
	
	/// <summary>
	/// Percentage passed to Parser.GetLowAmmoPercent when LowAmmoCount works out the low-ammo
	/// threshold.
	/// </summary>
	private const int DEFAULT_LOW_AMMO_PERCENT = 30;
	/// <summary>
	/// Bullets never spawn more than this many units above the actor's position; see the height
	/// correction in FireBullets and SuperShooting.
	/// </summary>
	private const float MAX_BULLET_HEIGHT = 1;

	public static event Action OnNoAmmo;
	public static event Action OnShoot;
    public static event Action OnCannotFire;
    public static event Action OnCannotFireAsReloading;
    public static event Action<int> OnAmmoChanged;

    protected string firstShotSound;
    protected string normalShotSound;
    /// <summary>
    /// Stays true until the next Shoot or SuperGunShoot, so ShootingSound returns firstShotSound
    /// only once; SetUpFirstShoot sets it again.
    /// </summary>
    protected bool firstShot = true;

	private GunBulletControl bulletsControl;

    /// <summary>
    /// Backing field; change it only through CurrentAmmoCount so that the change event and the
    /// zero-ammo signals fire.
    /// </summary>
    private int currentAmmoCount;
    /// <summary>
    /// Set by TryToShoot when a shot arrives as a slide animation is ending. UpdateState fires one
    /// single-mode shot when the slide is over, and the reset-to-start handler clears the flag.
    /// </summary>
    private bool isWaitingForEndOfSlide;
    private Bullet bulletTemplate;
	
    protected abstract void InitializeShootingtSound();

    protected virtual string ShootingSound
    {
        get 
        { 
            // Falls back to normalShotSound when a subclass sets no first-shot sound.
            if (firstShot)
            {
                return firstShotSound ?? normalShotSound;
            }
            return normalShotSound;
        }
    }
    public int AdditionalAmmoToPickUp
    {
        get;
        set;
    }
	public int ShotsLeft
	{
		get
		{
			// Integer division drops partial shots; for example, 7 rounds at 3 per shot gives 2.
			return CurrentAmmoCount / Implementation.ammoPerShot;
		}
	}
	public int TotalShots
	{
		get
		{
			return MaxAmmoWithBonus / Implementation.ammoPerShot;
		}
	}
    public float ContinualShootDelay
    {
        get
        {
            return Implementation.continualShotDelay;
        }
    }
    public override bool CanFire
    {
        get
        {
            // && binds tighter than ||, so the debug infinite-ammo switch allows firing even when
            // the base check fails or the magazine is empty.
            return base.CanFire && CurrentAmmoCount > 0 || SingletonMonoBehaviour<DebugGUI>.Instance.infinityAmmo;
        }
    }
    protected int CurrentAmmoCount
    {
        get
        {
            return currentAmmoCount;
        }
        set
        {
            // Only a real change raises events, so assigning the current value again does nothing.
            if (currentAmmoCount != value)
            {
                currentAmmoCount = value;
                if (OnAmmoChanged != null)
                {
                    OnAmmoChanged(currentAmmoCount);
                }

                // Only a change that lands exactly on zero plays the empty sound and raises
                // OnNoAmmo.
                if (currentAmmoCount == 0)
                {
                    PlayNotAvailableSound();
                    FireOnNoAmmo();
                }
            }
        }
    }

    public float ShootingDistance
    {
        get
        {
            return Parser.GetGunParamByKey(GunParamsKey, GunsParamsEnum.ShootDistance);
        }
    }
    public int AdditionalMaxAmmo
    {
        get;
        set;
    }

    public System.Collections.Generic.List<int> BoosterUpgradeCount
    {
        get
        {
            return Parser.GetAmmoBoosterParams(GunParamsKey, GunsParamsEnum.BoosterUpgradeCount);
        }
    }

    public int CurrentAmmoBoosterUpgradeCount
    {
        get
        {
            BoosterShopItem boosterShopItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.AmmoBonus);
            // Indexes the per-level upgrade list by the ammo booster's current level, so level 0
            // reads the first entry; the list needs an entry for every level the booster can
            // reach.
            return BoosterUpgradeCount[boosterShopItem.BoosterLevel]; 
        }
    }

    public bool IsTimeToBuySomeAmmo
	{
		get
		{
			return CurrentAmmoCount <= LowAmmoCount;
		}
	}
	
	public bool IsTimeToSpawnAmmoBonus
	{
		get
		{
			return CurrentAmmoCount <= Implementation.maxAmmoForSpawnBonus;
		}
	}

    public bool IsSpawnCoins
    {
        get;
        protected set;
    }

    int MaxAmmoCount
    {
        get
        {
            // Takes the base maximum from the gun parameter table, truncated to an int, and adds
            // both additive bonuses; for example, 30.0 + 5 + 0 gives 35.
            return (int)Parser.GetGunParamByKey(GunParamsKey, GunsParamsEnum.MaxAmmoCount) + AdditionalMaxAmmo + AdditionalCharter;
        }
    }


	int MaxAmmoWithBonus
	{
		get
		{
			// The booster's upgrade amount is added only while the ammo booster is active;
			// otherwise the plain maximum is used.
			if (SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterActive(BoosterType.AmmoBonus))
			{
                return (int)(MaxAmmoCount + CurrentAmmoBoosterUpgradeCount);
			}
			return MaxAmmoCount;
		}
	}


    public bool IsCoinsIncreaserGun
    {
        get;
        set;
    }

    GunBulletControl BulletsControl
	{
		get
		{
            // The controller is looked up on first use and then cached.
            if (bulletsControl == null)
			{
            	bulletsControl = SingletonMonoBehaviour<GunViewController>.Instance.BulletsControl;
			}
            return bulletsControl;
		}
	}

	GameObject Bullet
	{
		get
		{		
			// Returns the pooled template registered for this gun's id; CreateBullet clones it.
			return BulletsControl.GetObjectForType(GunId);
		}
	}
	
	int LowAmmoCount
	{
		get
		{
			// For example, a boosted maximum of 50 at 30 percent gives 15, so IsTimeToBuySomeAmmo
			// turns true at 15 rounds or fewer.
			return Mathf.RoundToInt(MaxAmmoWithBonus * Parser.GetLowAmmoPercent(DEFAULT_LOW_AMMO_PERCENT) / 100);
		}
	}

    void OnEnable()
    {
        // Subscribes to static Actor events; OnDisable removes the handlers, so disabled guns are
        // not called on resurrection or reset.
        Actor.ResurrectEvent += Actor_RessurectEvent;
        Actor.ResetToStartEvent += Actor_ResetToStartEvent;
    }

    void OnDisable()
    {
        Actor.ResurrectEvent -= Actor_RessurectEvent;
        Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
    }
	
    protected override void Start()
    {
        base.Start();
        // Runs after base.Start so that subclasses fill in the shot sound fields before any shot
        // reads ShootingSound.
        InitializeShootingtSound();
    }	

    public void ResetAmmoByTutorial()
    {
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
        {
            ResetAmmo();
        }
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        // Completes a shot deferred by TryToShoot. Once the actor stops sliding, one single-mode
        // shot is attempted, and it goes through all the CanFire checks again.
        if (isWaitingForEndOfSlide == true && SingletonMonoBehaviour<Actor>.Instance.IsSliding == false)
        {
            isWaitingForEndOfSlide = false;
            ShootBySingleMode();
        }
    }
    public float TreasureChestCoinsMultiplier
    {
        get;
        set;
    }
    public bool IsTreasureChestCoinsMultiplierEnabled
    {
        get;
        set;
    }
    private void FireOnCannotFire()
    {
        if (OnCannotFire != null)
        {
            OnCannotFire();
        }
    }

    private void FireOnCannotFireAsReloading()
    {
		if (OnCannotFireAsReloading != null)
        {
            OnCannotFireAsReloading();
        }
    }

    protected override void StartReload()
    {
        // With an empty magazine no reload starts; ammo must first arrive through AddAmmo,
        // ResetAmmo or a purchase.
        if (CurrentAmmoCount > 0)
        {
            base.StartReload();
        }
    }

    private void FireOnNoAmmo()
    {
        if (OnNoAmmo != null)
        {
            OnNoAmmo();
        }
    }

    void Actor_ResetToStartEvent()
    {
        // Drops any deferred shot so that it cannot fire after the reset.
        isWaitingForEndOfSlide = false;
        // Refills to the boosted maximum times the VIP day multiplier, for example 40 × 2 = 80,
        // then calls Reload.
        CurrentAmmoCount = MaxAmmoWithBonus * VIPFunctionManager.Instance.DayBullet;
        Reload(false, true);
    }

    public void UpdateAmmo()
    {
        // Unlike ResetAmmo, this uses MaxAmmoCount, so an active ammo booster's bonus is left out,
        // and no reload follows.
        CurrentAmmoCount = MaxAmmoCount * VIPFunctionManager.Instance.DayBullet;
    }

    void Actor_RessurectEvent()
    {
        ResetAmmo();
    }
	
	protected virtual void Shoot(int ammoCount)
	{
        // The sound is picked before firstShot is cleared, so the first-shot sound plays once per
        // SetUpFirstShoot.
        SoundsManager.Play(ShootingSound);
        firstShot = false;
        // Requests larger than the magazine are cut down; for example, a burst of 5 with 3 rounds
        // left fires 3.
        int ammo = Mathf.Min(ammoCount, CurrentAmmoCount);
        FireBullets(SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.Muzzles, ammo);
        LogShootEvent();
	}

    protected virtual void LogShootEvent()
    {
        Profile.Instance.GunShootCount++;
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Shoot, MissionEventId);
        if (OnShoot != null)
        {
            OnShoot();
        }
    }

	
	protected virtual Bullet CreateBullet(Vector3 position)
	{        
        var goTemplate = this.Bullet;
        // Bullets come from the object pool. Each is positioned before FireBullet so that it
        // starts at the spawn point.
        var newGO = ObjectPoolHelper.Clone(goTemplate, false, null);
        Bullet bullet = newGO.GetComponent<Bullet>();
        bullet.CachedTransform.position = position;
        // Virtual so that subclasses can change how each bullet is launched, as SoldierGun does to
        // spread a burst across lanes.
        FireBullet(bullet);
        return bullet;
	}

    protected virtual Bullet CreateBullet(Vector3 position, Vector3 direction)
    {
        var goTemplate = this.Bullet;
        var newGO = ObjectPoolHelper.Clone(goTemplate, false, null);
        Bullet bullet = newGO.GetComponent<Bullet>();
        bullet.CachedTransform.position = position;
        FireBullet(bullet, direction);
        return bullet;
    }

    protected virtual void FireBullet(Bullet bullet)
    {
        bullet.Fire();
    }

    protected virtual void FireBullet(Bullet bullet, Vector3 direction)
    {
        bullet.Fire(direction);
    }

    private void PlayNotAvailableSound()
	{
		SoundsManager.Play("NoAmmo");
	}
	
	public void SuperGunShoot()
	{
		// Unlike TryToShoot, this runs no CanFire or slide checks and never touches
		// CurrentAmmoCount.
		SingletonMonoBehaviour<GunViewController>.Instance.SetShootingParams();
		SoundsManager.Play(ShootingSound);
        firstShot = false;
        SuperFireBullet(SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.Muzzles);
        LogShootEvent();
    }
	
	void TryToShoot(int ammoCount)
	{

		if (CanFire)
        {
            // While sliding, a shot is kept only if the slide animation is ending, in which case
            // it is deferred to UpdateState; otherwise it is dropped. Once the flag is set, a
            // further request takes the else branch and shoots at once.
            if (isWaitingForEndOfSlide == false && SingletonMonoBehaviour<Actor>.Instance.IsSliding)
            {
                if (SingletonMonoBehaviour<Actor>.Instance.IsEndOfSlideAnimation)
                {
                    isWaitingForEndOfSlide = true;
                }
            }
            else
            {
                SingletonMonoBehaviour<GunViewController>.Instance.SetShootingParams();
                Shoot(ammoCount);                
            }
        }
        else if (!SingletonMonoBehaviour<Actor>.Instance.IsSliding) 
        {
            // Reached when CanFire is false outside a slide. The empty sound plays and
            // OnCannotFireAsReloading is raised.
            PlayNotAvailableSound();
            FireOnCannotFireAsReloading();
        }         
        // Checked after every attempt, so an empty magazine raises OnCannotFire whichever branch
        // ran, including right after the shot that emptied it.
        if (CurrentAmmoCount == 0)
        {
            FireOnCannotFire();
        }
    }
    public override void Take()
    {
        base.Take();
        // Only the first Level perks apply. The IsActive checks stop a repeated Take or UnTake
        // from activating or deactivating a perk twice.
        for (int i = 0; i < Level; i++)
        {
            if (GunPercs[i].IsActive == false)
            {
                GunPercs[i].ActivatePerk(this);
            }
        }
    }

    public override void UnTake()
    {
        base.UnTake();
        for (int i = 0; i < Level; i++)
        {
            if (GunPercs[i].IsActive == true)
            {
                GunPercs[i].DeactivatePerk(this);
            }
        }
    }

    public void SetUpFirstShoot()
    {
        DlogManager.DlogGameEvent(DlogManager.FIRST_GUN_SHOOT + "." + GunId);

        firstShot = true;
    }

	public int GetShotsForValue(int value)
	{
		// Same integer division as ShotsLeft, for any round count.
		return value / Implementation.ammoPerShot;
	}

	public void ShootBySingleMode()
	{
		TryToShoot(Implementation.ammoPerShot);		
	}

	public void ShootByBurstMode()
	{		
		// Burst mode requests ammoPerContinualShot rounds; Shoot still clamps this to what is
		// left.
		TryToShoot(Implementation.ammoPerContinualShot);
	}

    public void ResetAmmo()
    {
        CurrentAmmoCount = MaxAmmoWithBonus * VIPFunctionManager.Instance.DayBullet;
        Reload(false, true);
    }

    public void SetShootWithoutReloading(bool turnOn)
    {
        Implementation.SetShootWithoutReloading(turnOn);
    }

    public void AddAmmo(int ammoCount, bool playSound = false, bool isResetLoad = true)
    {
        // Each pickup also adds AdditionalAmmoToPickUp, for example 10 + 2 = 12 rounds; the total
        // is not capped at the maximum.
        CurrentAmmoCount += ammoCount + AdditionalAmmoToPickUp;        
        Reload(playSound, isResetLoad);
    }

	public void AddHUDPurchasedAmmo(bool playSound = false)
	{
		// A purchase adds one full boosted magazine on top of what remains, without the VIP
		// multiplier.
		CurrentAmmoCount += MaxAmmoWithBonus;        
        Reload(playSound, true);
	}	


    public void SuperFireBullet(GameObject[] muzzles)
    {
        StartCoroutine(SuperShooting(muzzles));
    }

    private IEnumerator SuperShooting(GameObject[] muzzles)
    {
        float correction = 0;

        // Runs until the super gun ability ends, firing one bullet per bulletInterval from the
        // first muzzle only. While the game is paused no bullet spawns, but the wait still passes.
        while (SingletonMonoBehaviour<AbilityManager>.Instance.SuperGunAbility.IsActived)
        {
            var muzzle = muzzles[0];
            if (muzzle && GameStateMachine.Instance.CurrentState != GameState.IsPaused)
            {
                var bulletPos = muzzle.transform.position;
                correction = 0;
                // Caps the spawn height at the actor's y plus MAX_BULLET_HEIGHT. For example, an
                // actor at 0 and a muzzle at 1.4 give a correction of -0.4 and a bullet at 1.0;
                // lower muzzles are left alone.
                if (SingletonMonoBehaviour<Actor>.Instance.Position.y + MAX_BULLET_HEIGHT < bulletPos.y)
                {
                    correction = SingletonMonoBehaviour<Actor>.Instance.Position.y + MAX_BULLET_HEIGHT - bulletPos.y;
                }

                bulletPos += Vector3.up * correction;
                CreateBullet(bulletPos);
                SoundsManager.Play(ShootingSound);
                SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.PlayShootVfx(-1);
            }
            yield return new WaitForSeconds(Implementation.bulletInterval);
        }
    }
    
    public virtual void FireBullets(GameObject[] muzzles, int ammo)
    {      
		// Logs the requested round count for missions before any bullet exists.
		SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Use, ammo, MissionEventKey.Bullet);
        float bulletInterval = Implementation.bulletInterval;

        for (int i = 0; i < ammo; i++)
        {
            // Copies the loop index so that each delayed lambda keeps its own value instead of the
            // shared loop variable.
            int bulletIndex = i;
            // Round i is delayed by i × bulletInterval, so a 3-round burst at 0.1 s spawns at 0,
            // 0.1 and 0.2 s.
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
            {
                // Muzzles are used in turn; with two muzzles, rounds 0, 2 and 4 leave the first
                // and rounds 1 and 3 the second. The position is read when the bullet spawns, so
                // it follows the moving rig.
                var muzzle = muzzles[bulletIndex % muzzles.Length];
                var bulletPos = muzzle.transform.position;
                float correction = 0;
                if (SingletonMonoBehaviour<Actor>.Instance.Position.y + MAX_BULLET_HEIGHT < bulletPos.y)
                {
                    correction = SingletonMonoBehaviour<Actor>.Instance.Position.y + MAX_BULLET_HEIGHT - bulletPos.y;
                }

                bulletPos += Vector3.up * correction;
                CreateBullet(bulletPos);
                SoundsManager.Play(ShootingSound);
                SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.PlayShootVfx(-1);
            }, bulletInterval * i);
        }
        // Ammo is deducted here at once, before the delayed bullets appear. During the super gun
        // ability nothing is deducted, and VIP infinite bullets spare CurrentAmmoCount but still
        // reduce CurrentFire.
        if (SingletonMonoBehaviour<AbilityManager>.Instance.SuperGunAbility.IsActived == false)
        {
            if (!VIPFunctionManager.Instance.HasInfiniteBullet)
            {
                CurrentAmmoCount -= ammo;
            }
            CurrentFire -= ammo;
        }
    }
	
}
