/*
 * Keeps the scene's ShootingGun instances, decides which one the hero holds, and reports each swap
 * through the static OnWeaponChanged event. Initialize must run first: it initializes every gun,
 * reads the chosen GunID from Profile and shows that gun. After that, setting CurrentGunID clears
 * the shoot trigger and re-runs ShowWeaponOutfits, which untakes the old gun and takes the new
 * one. While the game is in IsRunning and the current weapon can fire, Update finds the nearest
 * obstacle in shooting range and either moves the targetLock marker onto it or parks the marker
 * out of view. Save data goes through SerializeGuns and DeserializeGuns, matched on gun name plus
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GunViewController : SingletonMonoBehaviour<GunViewController>
{
    private const int BASEOVERRIDE_LEFT_HAND_LAYER_INDEX = 3;
    /// <summary>
    /// Assigned in the scene. Every lookup below scans this array in order and returns the first
    /// gun whose id or key matches.
    /// </summary>
    [SerializeField]
    private ShootingGun[] shootingGuns;
    /// <summary>
    /// Gun ids checked by ShowWeaponOutfits each time a weapon is shown, to pick the left-hand
    /// animator layer.
    /// </summary>
    [SerializeField]
    private List<GunID> leftHandGunIds;
    /// <summary>
    /// Marker that is parented under an obstacle's BulletTarget while locked. Otherwise it is
    /// parented to this object and placed 1000 units along -z to keep it out of view.
    /// </summary>
    [SerializeField]
    private Transform targetLock;
    /// <summary>
    /// Only obstacles whose HitType is in this list can receive the target lock.
    /// </summary>
    [SerializeField]
    private List<ObstacleHitType> obstaclesForTargetLock;
    [SerializeField]
    private Animator targetLockAnimator;
    [SerializeField]
    private ShootingController shootingController;
    [SerializeField]
    private ShootingGun SuperGun;

    /// <summary>
    /// Change this only through the CurrentWeapon setter, so that OnWeaponChanged fires.
    /// </summary>
    private ShootingGun currentWeapon;
    /// <summary>
    /// Initialize writes this field directly. That skips the CurrentGunID setter's reset and show,
    /// and ShowCurrentOutfits does the showing afterwards.
    /// </summary>
    private GunID currentGunID = GunID.BuddyGun;
    private OutfitID currentOutfitID = OutfitID.BuddyGun;
    private GunID lastSelectedGun;
    /// <summary>
    /// The obstacle that holds the lock now. CheckDestroyableObstacles compares against it so the
    /// Appear trigger fires only when the target changes.
    /// </summary>
    private LevelComponentObstacle obstacleWithTarget;
    private GunBulletControl bulletsControl;

    public readonly int AppearHash = Animator.StringToHash("Appear");
    public readonly int DisappearHash = Animator.StringToHash("Disappear");


    /// <summary>
    /// Handlers receive the gun that was current before the swap, not the new one. On the first
    /// assignment that argument is null.
    /// </summary>
    public static event System.Action<ShootingGun> OnWeaponChanged;

    public ShootingGun[] ShootingGuns
    {
        get { return shootingGuns; }
    }

    public ShootingGun CurrentWeapon
    {
        get
        {
            return currentWeapon;
        }
        // Fires only when the reference actually changes, and passes the previous gun.
        private set
        {
            if (currentWeapon != value)
            {
                ShootingGun oldGun = currentWeapon;
                currentWeapon = value;
                FireOnWeaponChangedEvent(oldGun);
            }
        }
    }

    public GunID LastSelectedGun
    {
        get
        {
            return lastSelectedGun;
        }
    }

    /// <summary>
    /// Fetched from the same GameObject on first access and cached after that.
    /// </summary>
    public GunBulletControl BulletsControl
    {
        get
        {
            if (bulletsControl == null)
            {
                bulletsControl = GetComponent<GunBulletControl>();
            }

            return bulletsControl;
        }
    }

    public ShootingController ShootingControllerInstance
    {
        get { return shootingController; }
    }

    /// <summary>
    /// Counts guns flagged AvailibleForBuy; an empty array gives 0.
    /// </summary>
    public int BuyableGunsCount
    {
        get
        {
            int res = 0;
            foreach (ShootingGun g in shootingGuns)
            {
                if (g.AvailibleForBuy) ++res;
            }

            return res;
        }
    }

    /// <summary>
    /// Write-only. Marks the first gun with the given id as seen; an id with no matching gun
    /// changes nothing.
    /// </summary>
    public GunID SeeHero
    {
        set
        {
            GunID currGunId = value;
            foreach (ShootingGun currentGame in shootingGuns)
            {
                if (currentGame.GunId == currGunId)
                {
                    currentGame.IsSee = true;
                    break;
                }
            }
        }
    }

    public GunID CurrentGunID
    {
        get
        {
            return currentGunID;
        }
        // Stores the id every time, but resets and re-shows only when the id differs from the
        // previous one.
        set
        {
            GunID oldID = currentGunID;

            currentGunID = value;

            if (oldID != currentGunID)
            {
                ResetState();
                ShowCurrentOutfits();
            }
        }
    }

    public OutfitID CurrentOutfitID
    {
        get
        {
            return currentOutfitID;
        }
        set
        {
            // Stored with no side effects. Handler_Actor_RunStartedEvent copies it into
            // ResultScreenGunID when a run starts.
            currentOutfitID = value;
        }
    }

    public bool IsActive
    {
        get
        {
            return shootingController.IsActive;
        }
        set
        {
            shootingController.IsActive = value;
        }
    }

    public OutfitID ResultScreenGunID { get; set; }


    /// <summary>
    /// Paired with OnDisable, so a disabled controller gets no run, reset or map callbacks.
    /// </summary>
    private void OnEnable()
    {
        Actor.RunStartedEvent += Handler_Actor_RunStartedEvent;
        Actor.ResetToStartEvent += MoveBulletsToPull;
        GUIMapLevelsControllerNew.OnMapOpen += GUIMapLevelsControllerNew_OnMapOpen;
        GUIMapLevelsControllerNew.OnMapClose += GUIMapLevelsControllerNew_OnMapClose;
    }

    private void OnDisable()
    {
        Actor.RunStartedEvent -= Handler_Actor_RunStartedEvent;
        Actor.ResetToStartEvent -= MoveBulletsToPull;
        GUIMapLevelsControllerNew.OnMapOpen -= GUIMapLevelsControllerNew_OnMapOpen;
        GUIMapLevelsControllerNew.OnMapClose -= GUIMapLevelsControllerNew_OnMapClose;
    }


    public ShootingGun CurrentSuperGun
    {
        get
        {
            return SuperGun;
        }
    }

    private void Update()
    {
        // CurrentWeapon is dereferenced here, so ShowWeaponOutfits must have set it before the
        // game reaches IsRunning.
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            if (CurrentWeapon.CanFire)
            {
                CheckDestroyableObstacles();
            }
        }
    }

    public void Initialize()
    {
        foreach (Gun gun in shootingGuns)
        {
            gun.Initialize();
        }

        currentGunID = lastSelectedGun = Profile.Instance.GetCurrentGunID();
        // If BuddyGun is not bought yet, InitWeapon buys it at level 1, selects it and saves it.
        // This replaces the id just read from Profile.
        if (!GetGunByID(GunID.BuddyGun).IsBought)
        {
            InitWeapon();
        }

        ShowCurrentOutfits();

        // Hides the marker the same way HideTargetLock does, but without touching its parent or
        // animator.
        targetLock.localPosition = Vector3.back * 1000;
    }

    /// <summary>
    /// Метод сериализации данных об оружии.
    /// </summary>
    /// <returns> Список сериализованных данных <see cref="List{String}"/></returns>
    public List<string> SerializeGuns()
    {
        // One string per gun, in array order.
        List<string> svd = new List<string>();
        foreach (Gun g in shootingGuns)
        {
            svd.Add(g.Serialize());
        }
        return svd;
    }

    /// <summary>
    /// Метод десериализации данных оружия.
    /// </summary>
    /// <param name="serializedGuns">сериализованные данные <see cref="List{String}"/></param>
    public void DeserializeGuns(List<string> serializedGuns)
    {
        // A null list leaves every gun as it is.
        if (serializedGuns != null)
        {
            List<GunStateData> svd = new List<GunStateData>();
            foreach (string ss in serializedGuns)
            {
                GunStateData gsd = new GunStateData(string.Empty);
                gsd.Deserialize(ss);
                svd.Add(gsd);
            }
            foreach (Gun g in shootingGuns)
            {
                // Copied into a local so that the lambda below captures this iteration's gun.
                Gun g1 = g;
                // A saved entry matches when its ObjectID equals GunName followed by the enum name
                // of GunId. A gun with no matching entry keeps its current state, and duplicate
                // entries resolve to the first one.
                GunStateData gsd = svd.Find(f => f.ObjectID.Equals(g1.GunName + g1.GunId.ToString()));
                if (gsd != null)
                {
                    g.Deserialize(gsd);
                }
            }
        }
    }

    /// <summary>
    /// Saves the choice to Profile and lastSelectedGun, but does not change CurrentGunID or the gun
    /// on screen.
    /// </summary>
    public void ChooseGun(GunID g)
    {
        Profile.Instance.SetCurrentGunID(g);

        lastSelectedGun = g;
    }

    /// <summary>
    /// The reverse of ChooseGun: switches the gun on screen without saving it to Profile.
    /// </summary>
    public void ChooseGunID(GunID g)
    {
        CurrentGunID = g;
        lastSelectedGun = g;
    }

    public void SetShootingParams()
    {
        SingletonMonoBehaviour<Actor>.Instance.IsGunLayerActivated = true;
        SingletonMonoBehaviour<Actor>.Instance.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.ShootHash);
        // The Shoot trigger is set on both the actor's animator and the current rig, for all four
        // visibility flags.
        SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.SetTriggerAnimatorParam(SingletonMonoBehaviour<Actor>.Instance.ShootHash,
            Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop);
    }

    public void ResetShootingParams()
    {
        SingletonMonoBehaviour<Actor>.Instance.Animator.ResetTrigger(SingletonMonoBehaviour<Actor>.Instance.ShootHash);
        SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.ResetTriggerAnimatorParam(SingletonMonoBehaviour<Actor>.Instance.ShootHash,
            Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop);
    }

    public void ResetToRun()
    {
        ResetState();

        ActivateWeapon(true);
    }

    public void ResetState()
    {
        ResetShootingParams();
    }

    /// <summary>
    /// Marks the weapon dropped and hides the lock, then clears the shoot trigger and pauses the
    /// gun.
    /// </summary>
    public void DropWeaponImmediately()
    {
        DropWeapon();

        ResetShootingParams();

        CurrentWeapon.Pause();
    }

    public void ShowCurrentOutfits(bool isForsedUpdateAnimation = false)
    {
        ShowWeaponOutfits(CurrentGunID, isForsedUpdateAnimation);
    }

    /// <summary>
    /// An id with no ShootingGun does nothing. On a swap, the old gun is untaken and deactivated
    /// before the new one becomes current and is taken. Whether or not it swapped, the current gun
    /// is then undropped, unpaused and activated, so calling with the same id re-arms it.
    /// </summary>
    public void ShowWeaponOutfits(GunID gunID, bool isForcedUpdateAnimation = false)
    {
        ShootingGun gun = GetShootingGunByID(gunID);

        if (gun != null)
        {
            if (gun != CurrentWeapon)
            {
                if (CurrentWeapon != null)
                {
                    CurrentWeapon.UnTake();
                    ActivateWeapon(false);
                }

                CurrentWeapon = gun;

                // Runs only when asked, and after CurrentWeapon already refers to the new gun.
                if (isForcedUpdateAnimation)
                {
                    SingletonMonoBehaviour<BuddyHomeAnimationController>.Instance.UpdateAnimationForWeapon(CurrentWeapon);
                }

                CurrentWeapon.Take();
            }

            CurrentWeapon.IsWeaponDropped = false;
            CurrentWeapon.Unpause();
            ActivateWeapon(true);

            UpdateBuddyAnimatorLeftHandLayer(leftHandGunIds.Contains(CurrentWeapon.GunId));
        }
    }

    /// <summary>
    /// With isTake true, switches to the offered gun, puts it in offer mode and records its id in
    /// player prefs. With isTake false, the current (offered) gun is untaken and leaves offer mode
    /// before switching back to the gun saved in Profile. In both cases Take is called on whichever
    /// gun ends up current.
    /// </summary>
    public void ApplayOfferedWeapon(bool isTake, GunID offeredGunID)
    {
        if (!isTake)
        {
            CurrentWeapon.UnTake();
            CurrentWeapon.IsOfferMode = isTake;
        }

        GunID currentGun = isTake ? offeredGunID : Profile.Instance.GetCurrentGunID();
        // If the id equals the current one, the setter does not swap guns.
        CurrentGunID = currentGun;

        if (isTake)
        {
            CurrentWeapon.IsOfferMode = isTake;
            CustomPlayerPrefs.SetString("last.offered.gun.id", currentGun.ToString(), true);
        }

        CurrentWeapon.Take();
    }

    /// <summary>
    /// Метод для активации оружия, использующегося в текущий момент.
    /// </summary>
    /// <param name="activate">необходимость активации</param>
    public void ActivateWeapon(bool activate)
    {
        CurrentWeapon.IsActive = activate;
    }

    /// <summary>
    /// Метод получения объекта оружия по уникальному идентификатору.
    /// </summary>
    /// <param name="gunId">Идентефикатор необходимого оружия <see cref="GunID"/></param>
    /// <returns>Объект <see cref="Gun"/></returns>
    public Gun GetGunByID(GunID gunId)
    {
        foreach (ShootingGun g in shootingGuns)
        {
            if (g.GunId == gunId)
            {
                return g;
            }
        }

        return GetGunByID(GunID.BuddyGun);
    }

    /// <summary>
    /// Uses exact string comparison and the same BuddyGun fallback as GetGunByID.
    /// </summary>
    public Gun GetGunByParamsKey(string gunParamsKey)
    {
        foreach (ShootingGun g in shootingGuns)
        {
            if (g.GunParamsKey == gunParamsKey)
            {
                return g;
            }
        }

        return GetGunByID(GunID.BuddyGun);
    }

    public ShootingGun GetShootingGunByID(GunID gunId)
    {
        foreach (ShootingGun g in shootingGuns)
        {
            if (g.GunId == gunId)
            {
                return g;
            }
        }

        return null;
    }

    public void HideTargetLockForObstacle(LevelComponentObstacle obstacle)
    {
        // Hides the lock only if this is the locked obstacle; any other obstacle leaves it in
        // place.
        if (obstacle == obstacleWithTarget)
        {
            HideTargetLock();
        }
    }

    public void ShowTargetLockOnObstacle(LevelComponentObstacle obstacle)
    {
        // Disappear is reset before Appear is set, so a pending Disappear cannot override the new
        // lock. The marker sits at the BulletTarget's origin and moves with it. obstacleWithTarget
        // is not updated here.
        targetLockAnimator.ResetTrigger(DisappearHash);
        targetLockAnimator.SetTrigger(AppearHash);
        targetLock.parent = obstacle.BulletTarget;
        targetLock.localPosition = Vector3.zero;
    }

    public bool IsObstacleTargetedForLock(ObstacleHitType hitType)
    {
        return obstaclesForTargetLock.Contains(hitType);
    }

    public void InitWeapon()
    {
        // Goes through the singleton Instance. Setting the CurrentGunID property makes the gun
        // show, and ChooseGun saves it.
        Gun gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.BuddyGun);
        gun.GunPurchased(null);
        gun.Level = 1;

        SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = GunID.BuddyGun;
        ChooseGun(GunID.BuddyGun);
    }

    private void GUIMapLevelsControllerNew_OnMapOpen()
    {
        // Only guns that implement IGunFxScale react to the map opening or closing.
        IGunFxScale scalableGun = CurrentWeapon as IGunFxScale;

        if (scalableGun != null)
            scalableGun.SetMapScale();
    }

    private void GUIMapLevelsControllerNew_OnMapClose()
    {
        IGunFxScale scalableGun = CurrentWeapon as IGunFxScale;

        if (scalableGun != null)
            scalableGun.SetLobbyScale();
    }

    private void Handler_Actor_RunStartedEvent()
    {
        ResultScreenGunID = currentOutfitID;
    }

    private void DropWeapon()
    {
        CurrentWeapon.IsWeaponDropped = true;
        HideTargetLock();
    }

    private void HideTargetLock()
    {
        targetLock.parent = transform;
        targetLockAnimator.ResetTrigger(AppearHash);
        targetLockAnimator.SetTrigger(DisappearHash);
        targetLock.localPosition = Vector3.back * 1000;
    }

    /// <summary>
    /// A component that is not a LevelComponentObstacle becomes null. That matches
    /// obstacleWithTarget only when nothing is locked.
    /// </summary>
    private void ObstacleWithTargetLockDestroyed(LevelComponentBase lc)
    {
        HideTargetLockForObstacle(lc as LevelComponentObstacle);
    }

    private void CheckDestroyableObstacles()
    {
        // Searches from a point that uses the actor's previousPos as x and its current y and z,
        // within the current weapon's ShootingDistance.
        LevelComponentObstacle targetObstacle = Bullet.GetNearestTargetForPosition(new Vector3(SingletonMonoBehaviour<Actor>.Instance.previousPos, SingletonMonoBehaviour<Actor>.Instance.Position.y, SingletonMonoBehaviour<Actor>.Instance.Position.z), CurrentWeapon.ShootingDistance);

        // With no obstacle in range, or one whose type cannot be locked, the marker hides and the
        // lock is forgotten.
        if (targetObstacle == null || !obstaclesForTargetLock.Contains(targetObstacle.HitType))
        {
            HideTargetLock();
            obstacleWithTarget = null;
        }
        else
        {
            // A new lock is taken only when the target changed, it has a BulletTarget, and dash is
            // not active; during a dash the previous lock stays. With a dropped weapon the target
            // is recorded but not shown. Because the target then equals obstacleWithTarget, it is
            // not shown later either until the target changes.
            if (targetObstacle != obstacleWithTarget && targetObstacle.BulletTarget != null && !SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived)
            {
                obstacleWithTarget = targetObstacle;

                if (!CurrentWeapon.IsWeaponDropped)
                {
                    ShowTargetLockOnObstacle(targetObstacle);
                }
            }
        }
    }

    private void FireOnWeaponChangedEvent(ShootingGun s)
    {
        if (OnWeaponChanged != null)
        {
            OnWeaponChanged(s);
        }
    }

    /// <summary>
    /// Runs on actor reset. It stops every bullet using an array copy, then empties the shared
    /// static list.
    /// </summary>
    private void MoveBulletsToPull()
    {
        Bullet[] bs = Bullet.AllBullets.ToArray();

        foreach (Bullet bullet in bs)
        {
            bullet.IsCanMove = false;
        }

        Bullet.AllBullets.Clear();
    }

    private void UpdateBuddyAnimatorLeftHandLayer(bool isCurrentWeaponLeftHanded)
    {
    }
}
