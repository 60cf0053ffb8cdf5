/*
 * Drives the minigun look of a static magic gun: a shell effect while bursts fire, smoke on
 * request, and an idle effect that is hidden at start and on activation. The shell effect goes to
 * the rig in use, which is the UI hero model's rig when that model is shown on the UI and the
 * actor's rig otherwise. Each burst turns the shells on and schedules them off after the burst's
 * length, and deactivating the gun turns them off at once.
 */
using TinyTeam;
using UnityEngine;

public class RamboGun : StaticMagicGun
{
    #region Private fields
    private bool isMinigunShellsActivated;
    #endregion

    #region Properties
    private bool IsMinigunShellsActivated
    {
        get
        {
            return isMinigunShellsActivated;
        }
        set
        {
            isMinigunShellsActivated = value;
            BuddyRig buddyRig = null;
            if (HeroModelManager.Instance.ModelShowOnUI)
            {
                buddyRig = HeroModelManager.Instance.CurrentRig;
            }
            else
            {
                buddyRig = SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig;
            }
            // The rig is picked again on every set, so the effect follows a switch between the UI
            // model and the actor.
            buddyRig.SwitchShellsEffect(value);
        }
    }
    #endregion

    #region Overrides of Gun
    public override bool IsActive
    {
        get
        {
            return base.IsActive;
        }

        set
        {
            base.IsActive = value;
            if (value)
            {
                IsIdleFxVisible = false;
            }
            else
            {
                IsMinigunShellsActivated = false;
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        HideIdleFx();
    }

    /// <summary>
    /// Each gun have to redefine this method to initialize sound keys of attack (f.e. FirstShotSoundId & NormalShotSoundKey)
    /// </summary>
    protected override void InitializeShootingtSound()
    {
        firstShotSound = "ChickenShotFirst";
        normalShotSound = "RamboShot";
    }
    #endregion

    #region Public methods
    public void ShowIdleFx()
    {
        IsIdleFxVisible = true;
    }

    public void HideIdleFx()
    {
        IsIdleFxVisible = false;
    }

    public void ShowMinigunShells()
    {
        IsMinigunShellsActivated = true;
    }

    public void HideMinigunShells()
    {
        IsMinigunShellsActivated = false;
    }

    public void ShowMinigunSmoke()
    {
        BuddyRig buddyRig = null;
        if (HeroModelManager.Instance.ModelShowOnUI)
        {
            buddyRig = HeroModelManager.Instance.CurrentRig;
        }
        else
        {
            buddyRig = SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig;
        }
        // Only a RamboRig has smoke; other rigs are left as they are.
        if(buddyRig is RamboRig)
        {
            (buddyRig as RamboRig).ShowMinigunSmoke();
        }
    }

    public override void FireBullets(GameObject[] muzzles, int ammo)
    {
        base.FireBullets(muzzles, ammo);
        ShowMinigunShells();
        // Burst length is bulletInterval times ammo, so an interval of 0.1 and 5 rounds hide the
        // shells 0.5 later.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
        {
            HideMinigunShells();
        }, Implementation.bulletInterval * ammo);
    }
    #endregion
}
