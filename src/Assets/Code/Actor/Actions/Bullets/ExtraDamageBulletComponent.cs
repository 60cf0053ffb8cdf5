/*
 * Subscribes to OnApplyExtraDamage while enabled. Having that subscriber makes Bullet skip its own
 * damage call. The handler applies the same per-hit damage itself, with the obstacle position, the
 * hit position and the extra-damage and area flags read from the gun.
 */
using UnityEngine;

[RequireComponent(typeof(Bullet))]
public class ExtraDamageBulletComponent : MonoBehaviour
{
	private Bullet bullet;
	private IExtraDamageComponent extraDamageGun;
	
	private Bullet Bullet
	{
		get
		{
			if (this.bullet == null)
			{
				this.bullet = this.GetComponent<Bullet>();
			}
			
			return this.bullet;
		}
	}
	
	private IExtraDamageComponent ExtraDamageGun
	{
		get
		{
			if (this.extraDamageGun == null)
			{
				// A direct cast, so a gun that does not implement IExtraDamageComponent throws
				// InvalidCastException.
				this.extraDamageGun = (IExtraDamageComponent)SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(this.Bullet.GunId);
			}
			
			return this.extraDamageGun;
		}
	}
	
	private void OnEnable()
	{
		this.Bullet.OnApplyExtraDamage += this.Bullet_OnApplyExtraDamageEventHandler;
	}
	
	private void OnDisable()
	{
		this.Bullet.OnApplyExtraDamage -= this.Bullet_OnApplyExtraDamageEventHandler;
	}
	
	private void Bullet_OnApplyExtraDamageEventHandler(BulletExplodeInfo info)
	{
		// When no gun is found, nothing applies damage, because Bullet has already skipped its own
		// call.
		if (this.ExtraDamageGun != null)
		{
			var obstacle = info.Obstacle;
			float damage = info.Bullet.GetDamage(obstacle.ComponentType);

			obstacle.ApplyDamageByBullet(new DamageInfo(info.Bullet.GunId, damage, damage, obstacle.ActualPosition, info.Position, false, 0, this.ExtraDamageGun.IsExtraDamageEnabled, this.ExtraDamageGun.IsAoeExtraDamageEnabled));
		}
	}
}
