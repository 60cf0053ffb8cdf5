/*
 * Rifle that spreads each shot's bullets across lanes and refuses new shots until the current one
 * has finished spawning. Shoot records the round count and raises a busy flag. The base
 * FireBullets then schedules each bullet, and every delayed CreateBullet calls the overridden
 * FireBullet, which counts down shootedAmmo to choose a left, right or straight path. The
 * overridden FireBullets clears the busy flag after the whole burst's spawn time.
 */
using UnityEngine;

public class SoldierGun : ShootingGun 
{
    private const float LEFT_PERCENTAGE = 0.8f;
    private const float RIGHT_PERCENTAGE = 0.6f;

    private const float LEFT_LINE_MAX = -3f;
    private const float RIGHT_LINE_MAX = 3f;
    private const float LINE_RANGE = 2f;

    private const float FLOAT_ERROR = 0.05f;

    private bool isWaitingAllBulletsPerShotCreated;

    private int shootedAmmo;
    private int totalSHootedAmmo;

    private Actor cachedActor;

    public override bool CanFire
    {
        get
        {
            // Also blocked while the previous shot's bullets are still being spawned.
            return base.CanFire && !isWaitingAllBulletsPerShotCreated;
        }
    }

    Actor CachedActor
    {
        get
        {
            if (cachedActor == null)
            {
                cachedActor = SingletonMonoBehaviour<Actor>.Instance;
            }
            return cachedActor;
        }
    }

	public override MissionEventKey MissionEventId
	{
		get
		{
			return MissionEventKey.M16Weapon;
		}
	}

	protected override void Shoot(int ammoCount)
	{

        if (isWaitingAllBulletsPerShotCreated)
        {
            return;
        }
        totalSHootedAmmo = ammoCount;
        shootedAmmo = totalSHootedAmmo;
        isWaitingAllBulletsPerShotCreated = true;
		base.Shoot(ammoCount);        
	}

    protected override void FireBullet(Bullet bullet)
    {
        // Fraction of the requested rounds still to come, minus FLOAT_ERROR. With 5 rounds the
        // bullets get 0.95, 0.75, 0.55, 0.35 and 0.15, so the first goes left, the second right
        // and the rest straight.
        float bulletPosPercenat = (float)shootedAmmo / (float)totalSHootedAmmo  - FLOAT_ERROR;
        if (bulletPosPercenat >= LEFT_PERCENTAGE)
        {
            float newLineCoord = CachedActor.CachedTransform.position.x - LINE_RANGE;
            // Targets two units to the left unless that would reach -3 or beyond, in which case
            // the bullet keeps the actor's own x. For example, an actor at -2 gives -4, so the
            // bullet flies at -2.
            float endLine = newLineCoord > LEFT_LINE_MAX ? newLineCoord : CachedActor.CachedTransform.position.x;            
            bullet.Fire(endLine);
        }
        else if (bulletPosPercenat <= LEFT_PERCENTAGE && bulletPosPercenat > RIGHT_PERCENTAGE)
        {
            float newLineCoord = CachedActor.CachedTransform.position.x + LINE_RANGE;
            // Mirror of the left case, capped below 3.
            float endLine = newLineCoord < RIGHT_LINE_MAX ? newLineCoord : CachedActor.CachedTransform.position.x;
            bullet.Fire(endLine);
        }
        else if (bulletPosPercenat <= RIGHT_PERCENTAGE)
        {
            bullet.Fire();
        }
        shootedAmmo--;
    }

    public override void FireBullets(GameObject[] muzzles, int ammo)
    {
        base.FireBullets(muzzles, ammo);
        if (isWaitingAllBulletsPerShotCreated)
        {
            // Releases the busy flag bulletInterval × ammo after the shot, one interval after the
            // last scheduled bullet spawns; for example, 3 rounds at 0.1 s unlock after 0.3 s.
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
            {
                isWaitingAllBulletsPerShotCreated = false;
            }, Implementation.bulletInterval * ammo);
        }
    }

	protected override void InitializeShootingtSound()
	{
		normalShotSound = "M16Shot";
	}
}
