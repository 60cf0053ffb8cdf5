/*
 * Magic gun with a bullet jump count and jump range like TeachGun, reported as StickWeapon mission
 * events. Every shot also spends extra rounds for AdditionalJumps.
 */
using UnityEngine;

public class WizardGun : DynamicMagicGun
{
    private const int DEFAULT_BULLET_JUMPS = 2;
    private const float DEFAULT_JUMP_RANGE = 25f;

    public int NumberOfBulletJumps
    {
        get
        {
            return DEFAULT_BULLET_JUMPS + AdditionalJumps;
        }
    }

    public float JumpsRange
    {
        get
        {
            return DEFAULT_JUMP_RANGE + AdditionalJumpRange;
        }
    }

    public int AdditionalJumps
    {
        get;
        set;
    }
    public float AdditionalJumpRange
    {
        get;
        set;
    }

	public override MissionEventKey MissionEventId
	{
		get
		{
			return MissionEventKey.StickWeapon;
		}
	}


	protected override void InitializeShootingtSound()
	{
		normalShotSound = "WizardShot";
	}

	protected override void Shoot(int ammoCount)
	{        
        // For example, 1 round per shot with 2 extra jumps requests 3; the base Shoot clamps this
        // to the rounds left and deducts what fires.
        ammoCount += AdditionalJumps;
        base.Shoot(ammoCount);
    }	
}
