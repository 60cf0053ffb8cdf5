/*
 * Selects which HeroOutfit is shown and raises OnOutfitChanged with the id and OnHeroOutfitChanged
 * with the outfit. Instance finds a GameObject named "OutfitViewController", or creates one
 * carrying this component. Initialize initializes every outfit, then sets CurrentOutfitID from
 * Profile; that setter clears the shoot trigger, untakes the old outfit, takes the new one and
 * raises the events. Each run start reads the profile id again, while ChooseOutfit saves a choice
 * without showing it.
 */
using System;
using System.Linq;
using UnityEngine;

public class OutfitViewController : MonoBehaviour
{
    /// <summary>
    /// Bought-outfit count at which CheckForFiveWeaponsAreBought logs its mission event.
    /// </summary>
    private const int FIVE_WEAPONS_COUNT = 5;

    [SerializeField]
    private HeroOutfit[] heroOutfits;

    private static OutfitViewController instance;

    private OutfitID lastSelectedOutfit;

    public static event System.Action<OutfitID> OnOutfitChanged;
    public static event System.Action<HeroOutfit> OnHeroOutfitChanged;

    private OutfitID currentOutfitID;
    private HeroOutfit currentOutfit;

    public HeroOutfit[] HeroOutfits
    {
        get { return heroOutfits; }
    }

    public static OutfitViewController Instance
    {
        get
        {
            if (null == instance)
            {
                GameObject go = GameObject.Find("OutfitViewController");

                if (go == null)
                {
                    go = new GameObject();
                    instance = go.AddComponent<OutfitViewController>();
                    instance.transform.name = "OutfitViewController";
                }
                else
                {
                    instance = go.GetComponent<OutfitViewController>();
                }
            }

            return instance;
        }
    }

    public OutfitID LastSelectedOutfit
    {
        get
        {
            return lastSelectedOutfit;
        }
    }

    public OutfitID CurrentOutfitID
    {
        get
        {
            return currentOutfitID;
        }
        // Resets, shows and raises OnOutfitChanged only when the id actually changes.
        set
        {
            OutfitID oldID = currentOutfitID;
            currentOutfitID = value;

            if (oldID != currentOutfitID)
            {
                ResetState();
                ShowCurrentOutfits();
                OnOutfitChangedEvent(CurrentOutfitID);
            }
        }
    }

    /// <summary>
    /// Writes the field directly: no events fire and nothing is taken. A BuddyGun outfit with a
    /// negative level is raised to 0.
    /// </summary>
    public void SetCurrentOutfit(OutfitID Id)
    {
        HeroOutfit o = GetHeroOutfitByID(Id);
        if (o != null)
        {
            currentOutfit = o;

            if (Id == OutfitID.BuddyGun)
            {
                if (currentOutfit.Level < 0)
                {
                    currentOutfit.Level = 0;
                }
            }
        }
    }

    /// <summary>
    /// While scanning, a BuddyGun outfit with a negative level is set to 0 and returned at once,
    /// whatever id was asked for. An id with no match falls back to the BuddyGun outfit.
    /// </summary>
    public HeroOutfit GetHeroOutfitByID(OutfitID Id)
    {
        foreach (HeroOutfit g in heroOutfits)
        {
            if (g.outfitId == OutfitID.BuddyGun)
            {
                if (g.Level < 0)
                {
                    g.Level = 0;
                    return g;
                }
            }

            if (g.outfitId == Id)
            {
                return g;
            }
        }

        return GetHeroOutfitByID(OutfitID.BuddyGun);
    }


    public void ShowCurrentOutfits(bool isForsedUpdateAnimation = false)
    {
        ShowWeaponOutfits(currentOutfitID, isForsedUpdateAnimation);
    }

    /// <summary>
    /// Does nothing when the outfit is already current. On a swap, listeners get
    /// OnHeroOutfitChanged twice: once from the CurrentOutfit setter and again after Take.
    /// </summary>
    public void ShowWeaponOutfits(OutfitID heroID, bool isForcedUpdateAnimation = false)
    {
        HeroOutfit gun = GetHeroOutfitByID(heroID);

        if (gun != null)
        {
            if (gun != CurrentOutfit)
            {
                if (CurrentOutfit != null)
                {
                    CurrentOutfit.UnTake();
                }

                CurrentOutfit = gun;

                if (isForcedUpdateAnimation)
                {
                    // The animation is updated for GunViewController's current weapon, not for the
                    // outfit.
                    SingletonMonoBehaviour<BuddyHomeAnimationController>.Instance.UpdateAnimationForWeapon(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon);
                }

                CurrentOutfit.Take();

                if (CurrentOutfit != null)
                    OnHeroOutfitChangedEvent(currentOutfit);
            }
        }
    }

    public void ResetState()
    {
        ResetShootingParams();
    }

    public void ResetShootingParams()
    {
        SingletonMonoBehaviour<Actor>.Instance.Animator.ResetTrigger(SingletonMonoBehaviour<Actor>.Instance.ShootHash);
        SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.ResetTriggerAnimatorParam(SingletonMonoBehaviour<Actor>.Instance.ShootHash,
            Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop);
    }

    private void OnHeroOutfitChangedEvent(HeroOutfit s)
    {
        if (OnHeroOutfitChanged != null)
        {
            OnHeroOutfitChanged(s);
        }
    }

    public HeroOutfit CurrentOutfit
    {
        get { return currentOutfit; }
        // Raises OnHeroOutfitChanged only when the reference changes.
        set
        {
            if (currentOutfit != value)
            {
                currentOutfit = value;
                OnHeroOutfitChangedEvent(currentOutfit);
            }
        }
    }

    private void OnOutfitChangedEvent(OutfitID s)
    {
        if (OnOutfitChanged != null)
        {
            OnOutfitChanged(s);
        }
    }

    public void ChooseOutfit(OutfitID g)
    {
        // Saves to Profile and lastSelectedOutfit without changing the outfit on screen.
        Profile.Instance.SetCurrentOutfitID(g);

        lastSelectedOutfit = g;
    }

    public OutfitID ResultScreenGunID { get; set; }

    private void OnEnable()
    {
        Actor.RunStartedEvent += Handler_Actor_RunStartedEvent;
    }

    private void OnDisable()
    {
        Actor.RunStartedEvent -= Handler_Actor_RunStartedEvent;
    }

    private void Update()
    {

    }

    public void Initialize()
    {
        foreach (HeroOutfit gun in heroOutfits)
        {
            gun.Initialize();
        }

        CurrentOutfitID = Profile.Instance.GetCurrentOutfitID();

        ShowCurrentOutfits();
    }

    private void Handler_Actor_RunStartedEvent()
    {
        // At run start, reapplies the outfit saved in Profile, which may swap the visuals, and
        // keeps the id for the result screen.
        ResultScreenGunID = CurrentOutfitID = Profile.Instance.GetCurrentOutfitID();
    }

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

    /// <summary>
    /// Counts bought outfits through the Instance's array. At 5 or more it logs a Buy mission event
    /// with the SixOutfit key, on every call.
    /// </summary>
    public void CheckForFiveWeaponsAreBought()
    {
        int tmp = 0;

        foreach (var i in Instance.HeroOutfits)
        {
            if (i.IsBought)
                tmp++;
        }

        if (tmp >= FIVE_WEAPONS_COUNT)
            SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Buy, 1, MissionEventKey.SixOutfit);

    }
}
