/*
 * Shotgun version of ShootingGun that adds a small camera shake after each shot and reports shots
 * as ShotWeapon mission events. It also exposes an obstacle-hit count of two plus an adjustable
 * bonus.
 */
using UnityEngine;

public class ShotgunGun : ShootingGun 
{
    private const int HIT_OBSTACLES = 2;

    public int NumberOfObstaclesToHit
    {
        get
        {
            return HIT_OBSTACLES + AdditionalObstaclesToHit;
        }
    }
    public int AdditionalObstaclesToHit
    {
        get;
        set;
    }

	public override MissionEventKey MissionEventId
	{
		get
		{
			return MissionEventKey.ShotWeapon;
		}
	}

	protected override void Shoot(int ammoCount)
	{
		base.Shoot(ammoCount); 
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.SmallShake();
	}
	
	protected override void InitializeShootingtSound()
	{
		normalShotSound = "RailgunShot";
	}
}
