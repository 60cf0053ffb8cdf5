/*
 * Minigun-style gun that switches shell and smoke effects on the actor's rig around each burst,
 * and uses a separate sound for its first shot after SetUpFirstShoot. Its IsActive keeps the idle
 * effect hidden when the gun becomes active and turns the shells off when it is deactivated.
 */
using UnityEngine;

public class SuperGun : StaticMagicGun
{
    private bool isMinigunShellsActivated;

    public override bool IsActive
    {
        get
        {
            return base.IsActive;
        }
        set
        {
            base.IsActive = value;
            if (value == false)
            {
                IsMinigunShellsActivated = false;
            }
            else
            {
                // Runs after the base setter has set the idle effect to the new value, so
                // activation ends with the effect hidden.
                IsIdleFxVisible = false;
            }
        }
    }

    private bool IsMinigunShellsActivated
    {
        get
        {
            return isMinigunShellsActivated;
        }
        set
        {
            isMinigunShellsActivated = value;
            // The flag is stored first; the rig is updated only when an actor and its rig both
            // exist.
            Actor actor = SingletonMonoBehaviour<Actor>.InstanceIfExist;
            if (actor == null)
            {
                return;
            }
            BuddyRig actorRig = actor.RigController.CurrentRig;
            if (actorRig != null)
            {
                actorRig.SwitchShellsEffect(value);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        HideIdleFx();
    }

    protected override void InitializeShootingtSound()
    {
        firstShotSound = "ChickenShotFirst";
        normalShotSound = "RamboShot";
    }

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
        BuddyRig actorRig = SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig;
        // Only a RamboRig shows minigun smoke; other rigs are left as they are.
        if (actorRig is RamboRig)
        {
            (actorRig as RamboRig).ShowMinigunSmoke();
        }
    }

    public override void FireBullets(GameObject[] muzzles, int ammo)
    {
        base.FireBullets(muzzles, ammo);
        ShowMinigunShells();
        // Shells show from the start of the burst and hide bulletInterval × ammo later, one
        // interval after the last bullet spawns.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
        {
            HideMinigunShells();
        }, Implementation.bulletInterval * ammo);
    }
}
