/*
 * ShootingGun base for magic guns whose idle effect follows the gun's active state. The visibility
 * flag is stored and pushed to the in-game rig and to the UI hero model whenever they apply.
 */
using UnityEngine;

public class StaticMagicGun : ShootingGun 
{
    private bool isMapScaleActivated;

    private ParticleSystem[] idleFxParticles;

	protected bool IsIdleFxVisible
	{
		get
		{
			return isIdleFxVisible;
		}
        set
        {
            isIdleFxVisible = value;
            // The in-game rig is updated only when an actor exists, it has a rig, and this gun is
            // the one currently shown.
            if (SingletonMonoBehaviour<Actor>.InstanceIfExist && SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig != null && SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID == GunId)
            {
                SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.SetIdleFXState(value);
            }
            if(HeroModelManager.Instance != null && HeroModelManager.Instance.ModelShowOnUI)
            {
                HeroModelManager.Instance.CurrentRig.SetIdleFXState(value);
            }
        }
	}
    private bool isIdleFxVisible;

    protected override void Awake()
    {
        base.Awake();
        IsIdleFxVisible = false;
    }

    protected override void InitializeShootingtSound()
    {
        normalShotSound = string.Empty;
    }

    public override bool IsActive
    {
        get
        {
            return base.IsActive;
        }
        set
        {
            base.IsActive = value;
            IsIdleFxVisible = value;
        }
    }

}
