/*
 * Drives a character's weapon and outfit visuals. It spawns a gun under a fixed attach point and
 * copies that gun's GunRig data (gun slots, muzzles, idle and minigun effects) into its own
 * fields. It also shows, hides and animates the costume pieces found among its children. Awake,
 * SetGunByID, SetRambGun and RambGunOver each end in SetMuzzles, so after any of them guns,
 * Muzzles and idleFx describe the gun now held in gunObj. Outfits and AnimatedOutfits are
 * collected on first access and cached, and the animator-parameter setters send a hashed parameter
 * to the cached animated outfits that declare it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuddyRig : CharacterRig
{
    /// <summary>
    /// Animator parameter IDs are hashed once and passed as paramName to the Set*AnimatorParam
    /// methods; only outfits whose animator declares the parameter receive it.
    /// </summary>
    public readonly static int RunTimeHash = Animator.StringToHash("RunTime");
    public readonly static int ShootHash = Animator.StringToHash("Shoot");
    public readonly static int InShopHash = Animator.StringToHash("InShop");
    public readonly static int ResetHash = Animator.StringToHash("Reset");
    public readonly static int PlayDestructionAnimationHash = Animator.StringToHash("PlayDestructionAnimation");

    [SerializeField]
    private BuddyLegsFx buddyLegs;
    [SerializeField]
    private BuddyTorsoFx buddyTorso;

    [SerializeField]
    private GunData[] guns;

    [SerializeField]
    private GameObject buddyMesh;

    [SerializeField]
    private GameObject nonHelicopterOutfitRoot;

    [SerializeField]
    private GameObject helicopterOutfitRoot;

    [SerializeField]
    private GameObject jetpackFX;

    [SerializeField]
    private GameObject idleFx;

    /// <summary>
    /// Parent transform that each spawned gun is created under; SetMuzzles then zeroes the gun's
    /// local position so it sits exactly on this point.
    /// </summary>
    [SerializeField]
    private GameObject gunObject;

    [SerializeField]
    private GameObject[] outfitView;

    public ParticleSystem minigunShells;
    public ParticleSystem minigunSmoke;

    [SerializeField]
    private Animator hair;

    [SerializeField]
    private Animator hat;

    /// <summary>
    /// When set, Awake equips BuddyGun instead of the gun currently selected in GunViewController.
    /// </summary>
    public bool isGift;

    /// <summary>
    /// Filled by the AnimatedOutfits getter; until that getter runs, this list stays empty.
    /// </summary>
    private List<AnimatedOutfit> animatedOutfits = new List<AnimatedOutfit>();
    private Outfit[] outfits;
    private bool isOutfitViewVisible;
    private bool animatedOutfitsInitialized;
    /// <summary>
    /// Only SetGunByID updates this, so guns installed by Awake or SetRambGun leave it unchanged;
    /// SetIdleFXState consults it.
    /// </summary>
    private GunID currentGunId = GunID.BuddyGun;

    /// <summary>
    /// Gun instance currently attached; SetGunByID replaces it, and it is swapped with OldShotGun
    /// during the super-gun sequence.
    /// </summary>
    private GameObject gunObj;

    /// <summary>
    /// Parallel to guns: Muzzles[i] is guns[i].muzzle's GameObject. SetMuzzles rebuilds it, and it
    /// is null until a gun is installed.
    /// </summary>
    public GameObject[] Muzzles
    {
        get; private set;
    }

    public Animator Hat
    {
        get { return hat; }
    }

    public BuddyLegsFx BuddyLegs
    {
        get { return buddyLegs; }
    }

    public BuddyTorsoFx BuddyTorso
    {
        get { return buddyTorso; }
    }

    public GameObject JetpackFX
    {
        get { return jetpackFX; }
    }

    public GunData[] Guns
    {
        get { return guns; }
    }

    /// <summary>
    /// Searches children, including inactive ones, on first access only, so outfits added later are
    /// not seen.
    /// </summary>
    public Outfit[] Outfits
    {
        get
        {
            if (outfits == null)
            {
                outfits = GetComponentsInChildren<Outfit>(true);
                if (outfits == null)
                {
                    outfits = new Outfit[0];
                }
            }
            return outfits;
        }
    }

    /// <summary>
    /// Filters Outfits down to AnimatedOutfit instances once and caches them. The flag, not an
    /// empty list, marks completion, so a rig with no animated outfits is not rescanned.
    /// </summary>
    public List<AnimatedOutfit> AnimatedOutfits
    {
        get
        {
            if (!animatedOutfitsInitialized)
            {
                foreach (var outfit in Outfits)
                {
                    if (outfit is AnimatedOutfit)
                    {
                        animatedOutfits.Add((AnimatedOutfit)outfit);
                    }
                }
                animatedOutfitsInitialized = true;
            }
            return animatedOutfits;
        }
    }

    /// <summary>
    /// Write-only switch that enables or disables each gun's muzzle object and shows or hides each
    /// outfit in that gun's view. It uses whatever guns array SetMuzzles last installed.
    /// </summary>
    public bool IsAcitiveWeapon
    {
        set
        {
            foreach (GunData gun in guns)
            {
                {

                    gun.muzzle.gameObject.SetActive(value);
                    foreach (Outfit slotObj in gun.view)
                    {
                        if (value)
                        {
                            slotObj.Show();
                        }
                        else
                        {
                            slotObj.Hide();
                        }
                    }
                }
            }
        }
    }

    public void UpdateGunPositon()
    {
        foreach (var gun in guns)
        {
            foreach (Outfit slotObj in gun.view)
            {
                slotObj.UpdatePosition();
            }
        }
    }

    public GameObject BuddyMesh
    {
        get { return buddyMesh; }
    }

    public GameObject RigWeapon
    {
        get { return gunObject; }
    }


    /// <summary>
    /// Setting this activates or deactivates all outfitView objects together.
    /// </summary>
    private bool IsOutfitViewVisible
    {
        get
        {
            return isOutfitViewVisible;
        }
        set
        {
            isOutfitViewVisible = value;
            if (outfitView != null)
            {
                foreach (var obj in outfitView)
                {
                    obj.SetActive(value);
                }
            }
        }
    }

    public GameObject GunObject
    {
        get { return gunObj; }
    }

    /// <summary>
    /// Spawns the starting gun only when gunObj is empty and the model is not shown on UI. In the
    /// UI case no gun is created, and Muzzles stays null until a later call installs one.
    /// </summary>
    private void Awake()
    {
        if (gunObj == null)
        {
            if (!HeroModelManager.Instance.ModelShowOnUI)
            {
                if (isGift)//礼物模型上添加道具
                {
                    gunObj = SingletonMonoBehaviour<Actor>.Instance.GunsCreator.CreateGunForID(GunID.BuddyGun, gunObject.transform);
                }
                else
                {
                    gunObj = SingletonMonoBehaviour<Actor>.Instance.GunsCreator.CreateGunForID(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, gunObject.transform);
                }
            }
        }

        if (gunObj != null)
        {
            SetMuzzles(gunObj);
        }
    }

    /// <summary>
    /// Temporarily replaces the held gun with a SuperGun. The current gun is hidden and parked in
    /// OldShotGun rather than destroyed, the new gun is wired through SetMuzzles, then
    /// GunViewController's current super gun fires. Pair it with RambGunOver.
    /// </summary>
    public void SetRambGun()
    {
        OldShotGun = gunObj;
        gunObj.gameObject.SetActive(false);
        gunObj = SingletonMonoBehaviour<Actor>.Instance.GunsCreator.CreateGunForID(GunID.SuperGun, gunObject.transform);
        SetMuzzles(gunObj);

        ShootingGun currentSuperGun = SingletonMonoBehaviour<GunViewController>.Instance.CurrentSuperGun;
        currentSuperGun.SuperGunShoot();
    }

    /// <summary>
    /// Undoes SetRambGun by destroying the super gun, reactivating the parked gun and rewiring
    /// muzzles to it. It relies on OldShotGun having been set by a prior SetRambGun.
    /// </summary>
    public void RambGunOver()
    {
        Destroy(gunObj);
        gunObj = OldShotGun;
        gunObj.gameObject.SetActive(true);
        SetMuzzles(gunObj);
    }

    /// <summary>
    /// Destroys the old instance, creates the new one under the attach point, then records gunId
    /// for SetIdleFXState. Unity defers Destroy to the end of the frame, so both instances exist
    /// briefly.
    /// </summary>
    public void SetGunByID(GunID gunId)
    {
        if (gunObj != null) Destroy(gunObj);
        gunObj = SingletonMonoBehaviour<Actor>.Instance.GunsCreator.CreateGunForID(gunId, gunObject.transform);

        SetMuzzles(gunObj);
        currentGunId = gunId;
    }
    /// <summary>
    /// Installs a spawned gun's data into this rig; the clone must carry a GunRig component.
    /// </summary>
    public void SetMuzzles(GameObject gunClone)
    {
        gunClone.transform.localPosition = Vector3.zero;
        GunRig gunRig = gunClone.GetComponent<GunRig>();

        // Minigun particle systems are replaced only when the new gun supplies them, so a gun
        // without them keeps the previous gun's references.
        if (gunRig._minigunShells)
        {
            minigunShells = gunRig._minigunShells;
        }
        if (gunRig._minigunSmoke)
        {
            minigunSmoke = gunRig._minigunSmoke;
        }

        // guns and idleFx are replaced outright. idleFx becomes null if the gun rig has none,
        // which SetIdleFXState tolerates.
        guns = gunRig.Guns;
        idleFx = gunRig.idleFx;
        Muzzles = new GameObject[guns.Length];
        for (int i = 0; i < guns.Length; i++)
        {
            Muzzles[i] = guns[i].muzzle.gameObject;
        }
    }

    /// <summary>
    /// Gun hidden by SetRambGun and restored by RambGunOver.
    /// </summary>
    private GameObject OldShotGun;

    /// <summary>
    /// Sets the InShop bool and fires the Reset trigger on every animated outfit that has those
    /// parameters.
    /// </summary>
    public void SetShopFlag(bool flag)
    {
        SetBoolAnimatorParam(InShopHash, flag, Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop);
        SetTriggerAnimatorParam(ResetHash, Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop);
    }

    /// <summary>
    /// Applies only to outfits whose Visibility flags share a bit with visibility and whose
    /// animator declares the parameter. For example, an outfit visible in Shop matches Game|Shop
    /// but not Map. The int setter below filters the same way.
    /// </summary>
    public void SetFloatAnimatorParam(int paramName, float value, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
    {
        foreach (var outfit in AnimatedOutfits)
        {
            if ((outfit.Visibility & visibility) != 0 && outfit.Animator.ContainsParam(paramName))
            {
                outfit.Animator.SetFloat(paramName, value);
            }
        }
    }

    public void SetIntAnimatorParam(int paramName, int value, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
    {
        foreach (var outfit in AnimatedOutfits)
        {
            if ((outfit.Visibility & visibility) != 0 && outfit.Animator.ContainsParam(paramName))
            {
                outfit.Animator.SetInteger(paramName, value);
            }
        }
    }

    /// <summary>
    /// Unlike the float and int setters, this and the two trigger methods below check only that the
    /// parameter exists, so the visibility argument does not limit which outfits are updated.
    /// </summary>
    public void SetBoolAnimatorParam(int paramName, bool value, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
    {
        foreach (var outfit in AnimatedOutfits)
        {
            if (outfit.Animator.ContainsParam(paramName))
            {
                outfit.Animator.SetBool(paramName, value);
            }
        }
    }

    public void SetTriggerAnimatorParam(int paramName, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
    {
        foreach (var outfit in AnimatedOutfits)
        {
            if (outfit.Animator.ContainsParam(paramName))
            {
                outfit.Animator.SetTrigger(paramName);
            }
        }
    }

    public void ResetTriggerAnimatorParam(int paramName, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
    {
        foreach (var outfit in AnimatedOutfits)
        {
            if (outfit.Animator.ContainsParam(paramName))
            {
                outfit.Animator.ResetTrigger(paramName);
            }
        }
    }

    public void ShowOutfitView(bool includeBuddyMesh = false)
    {
        ChangeOutfitViewState(true, includeBuddyMesh);
    }

    public void HideOutfitView(bool includeBuddyMesh = false)
    {
        ChangeOutfitViewState(false, includeBuddyMesh);
    }

    /// <summary>
    /// Shows one of the two outfit roots: visible=true activates the helicopter root and
    /// deactivates the other. Either root may be unassigned.
    /// </summary>
    public void SwitchHelicopterOutfits(bool visible)
    {
        if (helicopterOutfitRoot != null)
        {
            helicopterOutfitRoot.SetActive(visible);
        }
        if (nonHelicopterOutfitRoot != null)
        {
            nonHelicopterOutfitRoot.SetActive(!visible);
        }
    }

    /// <summary>
    /// Disables the animators of animated outfits already collected. It reads the field directly,
    /// so if AnimatedOutfits was never read, nothing is stopped.
    /// </summary>
    public void StopAnimatedOutfitsAnimations()
    {
        for (int i = 0; i < animatedOutfits.Count; i++)
        {
            animatedOutfits[i].Animator.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing when the current gun supplies no idle effect.
    /// </summary>
    public void SetIdleFXState(bool active)
    {
        if (idleFx != null)
        {
            // Sprite and Stick keep their idle effect on regardless of active, whether selected in
            // GunViewController or equipped here through SetGunByID.
            if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID == GunID.Sprite ||
                SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID == GunID.Stick ||
                currentGunId == GunID.Sprite ||
                currentGunId == GunID.Stick)
            {
                idleFx.SetActive(true);
                return;
            }
            idleFx.SetActive(active);
        }
    }

    /// <summary>
    /// A non-negative gunIndex plays one gun's effect and must be below guns.Length; any negative
    /// value, including the default -1, plays all guns.
    /// </summary>
    public void PlayShootVfx(int gunIndex = -1)
    {
        if (gunIndex >= 0)
        {
            guns[gunIndex].PlayShootVfx();
        }
        else
        {
            foreach (var gun in guns)
            {
                gun.PlayShootVfx();
            }
        }
    }

    /// <summary>
    /// Each outfit is either shown or hidden: shown when its Visibility overlaps the mask, hidden
    /// otherwise, so pieces meant for other screens are also hidden.
    /// </summary>
    public void ShowOutfits(Outfit.OutfitVisibility visibility)
    {
        foreach (var outfit in Outfits)
        {
            if ((outfit.Visibility & visibility) != 0)
            {
                outfit.Show();
            }
            else
            {
                outfit.Hide();
            }
        }
    }

    /// <summary>
    /// Logs an error and returns when no gun has provided a shell particle system.
    /// </summary>
    public void SwitchShellsEffect(bool isActive)
    {
        if (minigunShells == null)
        {
            Debug.LogError("BuddyRig  SwitchShellsEffect is null: " + gameObject.name);
            return;
        }
        // Turning off only stops emission, so shells already emitted finish their lifetime; Play
        // restarts the system when turning on.
        minigunShells.enableEmission = isActive;
        if (isActive) minigunShells.Play();
    }

    private void ChangeOutfitViewState(bool state, bool includeBuddyMesh)
    {
        IsOutfitViewVisible = state;
        if (includeBuddyMesh)
        {
            BuddyMesh.SetActive(state);
        }
    }
}
