/*
 * Subscribes to its bullet's OnExplode while enabled. When the gun for the bullet's GunId has coin
 * spawning on and the explosion hit an obstacle that is now destroyed, it clones
 * coinsAmountToSpawn coins at that obstacle's position and sends each flying. The gun is looked up
 * once and cached.
 */
using UnityEngine;

[RequireComponent(typeof(Bullet))]
public class CoinsSpawnerBulletComponent : MonoBehaviour
{
	[SerializeField]
	private int coinsAmountToSpawn;
	private Bullet bullet;
	private ShootingGun shootingGun;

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

	private ShootingGun ShootingGun
	{
		get
		{
			if (this.shootingGun == null)
			{
				// The as cast yields null when the gun is not a ShootingGun.
				this.shootingGun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(this.Bullet.GunId) as ShootingGun;
			}
			
			return this.shootingGun;
		}
	}
	
	private void OnEnable()
	{
		this.Bullet.OnExplode += this.Bullet_OnExplodeEventHandler;
	}

	private void OnDisable()
	{
		this.Bullet.OnExplode -= this.Bullet_OnExplodeEventHandler;
	}
	
	private void Bullet_OnExplodeEventHandler(BulletExplodeInfo info)
	{
		if (this.ShootingGun.IsSpawnCoins)
		{
			// Explosions at the end of range pass a null obstacle, so they never spawn coins.
			if (info.Obstacle != null && info.Obstacle.IsDestroyed)
			{
                this.SpawnCoins(this.coinsAmountToSpawn, info.Obstacle);
			}
		}
	}
	
	private void SpawnCoins(int amount, LevelComponentObstacle obstacle)
	{
		for (int i = 0; i < amount; i++)
		{
			var coin = ObjectPoolHelper.Clone(CoinTypeControl.CoinPrefab).GetComponent<Coin>();
			coin.CachedTransform.position = obstacle.ActualPosition;
			
			coin.FlyToBuddy();
		}
	}
}
