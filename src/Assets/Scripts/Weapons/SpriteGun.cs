/*
 * Magic gun that exposes area-of-effect range and extra-damage flags through IAoeComponent and
 * IExtraDamageComponent, with a large camera shake on each shot. Taking the gun turns extra damage
 * on, while area extra damage changes only through SetExtraAoeDamage.
 */
using UnityEngine;

public class SpriteGun : DynamicMagicGun, IAoeComponent, IExtraDamageComponent 
{
	public override MissionEventKey MissionEventId
	{
		get
		{
			return MissionEventKey.TeachWeapon;
		}
	}

    public float AoeRange
    {
        get
        {
            return Implementation.aoeRange;
        }
    }
    
    public bool IsExtraDamageEnabled
    {
        get;
        private set;
    }
    public bool IsAoeExtraDamageEnabled
    {
        get;
        private set;
    }

    public override void Take()
    {
        base.Take();
        IsExtraDamageEnabled = true;
    }

    public void SetExtraAoeDamage(bool turnOn)
    {
        IsAoeExtraDamageEnabled = turnOn;
    }
	
	protected override void InitializeShootingtSound()
	{
		normalShotSound = "WizardShot";
	}

	protected override void Shoot(int ammoCount)
	{		
		base.Shoot(ammoCount); 
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.LargeShake();
	}
	
}
