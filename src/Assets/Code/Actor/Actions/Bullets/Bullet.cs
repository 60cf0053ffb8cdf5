/*
 * Moves a pooled projectile along +z each physics step and damages the first qualifying obstacle
 * it reaches. It returns itself to the pool after a hit or once it passes the z limit held in
 * distance. Fire picks a target ahead of the bullet and sets the direction. FixedUpdate then
 * checks for hits before moving, so a hit in that step stops the movement. Setting IsCanMove to
 * false hides the view and schedules the return to the pool. OnExplode and OnApplyExtraDamage let
 * sibling components react, and AllBullets lists bullets between OnCreateFromPool and
 * OnReturnToPool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour, IPoolCallback
{
	/// <summary>
	/// Depth of the hit window behind the bullet in CheckTargets; Fire(float) also uses it as the
	/// minimum target z before it falls back.
	/// </summary>
	protected const float DISTANCE_ERROR = 5f;
	protected const float FIRST_FLOOR_HEIGHT = 1;
	protected const float SECOND_FLOOR_HEIGHT = 2;
	private static List<Bullet> allBullets;
	[SerializeField]
	protected GameObject view;
	[SerializeField]
	private float timeToWaitBeforeReturnToPool = 0f;
	[SerializeField]
	private GunID gunId;
	[SerializeField]
	protected float distance;
	[SerializeField]
	private float speed = 50f;
	[SerializeField]
	private AnimationCurve accelerationCurve;
	
	[SerializeField]
	private float bursty = 0f;
	[SerializeField]
	private GameObject destroyFx;
	[SerializeField]
	private bool resetFxBeforeShot = false;

	private Transform cachedTransform;
	protected bool isCanMove;
	protected Vector3 direction;
	protected LevelComponentObstacle target;
	protected string explosionSound;
	private readonly Vector3 DefaultDirection = Vector3.forward;
	/// <summary>
	/// Cleared and refilled on every CheckTargets call.
	/// </summary>
	private List<LevelComponentObstacle> damageTargets = new List<LevelComponentObstacle>();

	/// <summary>
	/// Read from the current weapon when the bullet leaves the pool, so later weapon changes don't
	/// affect a bullet already in flight.
	/// </summary>
	private bool shouldIncreaseCoins;

	private Rect coinIncreaseSpace;

	public event Action<BulletExplodeInfo> OnExplode;

	public event Action<BulletExplodeInfo> OnApplyExtraDamage;

	public static List<Bullet> AllBullets
	{
		get
		{
			if (allBullets == null)
			{
				allBullets = new List<Bullet>();
			}

			return allBullets;
		}
	}

	public bool IsCanMove
	{
		get
		{
			return this.isCanMove;
		}
		
		// When a view exists, the return to the pool is delayed by timeToWaitBeforeReturnToPool.
		// Without a view, the bullet is returned at once.
		set
		{
			this.isCanMove = value;
			if (resetFxBeforeShot)
			{
				if (this.isCanMove)
				{
					this.gameObject.PlayFX();
				}
				else
				{
					this.gameObject.StopFX(resetSubPartickes: true);
				}
			}
			if(this.view != null)
			{
				this.view.SetActive(this.isCanMove);
				if(!this.isCanMove)
				{
					SingletonMonoBehaviour<Scheduler>.Instance.UnpauseAllMethodForTarget(this);
					SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => ObjectPoolHelper.ReturnToPool(this.gameObject), this.timeToWaitBeforeReturnToPool);
				}
			}
			else
			{
				if (!this.isCanMove)
				{
					ObjectPoolHelper.ReturnToPool(this.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Set in ApplyDamage and cleared by Fire; while it is true, FixedUpdate skips CheckTargets.
	/// </summary>
	public bool IsHitted { get; protected set; }

	public float Speed
	{
		get
		{
			if (this.accelerationCurve.length == 0)
			{
				return this.speed;
			}
			
			// Example: speed 50, distance 100, z 25 evaluates the curve at 0.25. A curve value of
			// 2 gives 100. A curve with no keys uses speed unchanged.
			return this.speed * this.accelerationCurve.Evaluate(this.CachedTransform.position.z / this.distance);
		}
	}

	public Transform CachedTransform
	{
		get
		{
			if (this.cachedTransform == null)
			{
				this.cachedTransform = this.GetComponent<Transform>();
			}

			return this.cachedTransform;
		}
	}
	
	public GunID GunId
	{
		get
		{
			return this.gunId;
		}
	}

	public float FireDistance
	{
		get
		{
			return this.distance;
		}
	}

	public virtual void OnCreateFromPool()
	{
		// The Contains check keeps the list free of duplicates if a bullet is created twice
		// without being returned.
		if (!Bullet.AllBullets.Contains(this)) Bullet.AllBullets.Add(this);

		this.shouldIncreaseCoins = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsCoinsIncreaserGun;

        explosionSound = SoundKeys.FX.GetBulletExplosionSoundKey(gunId);
		this.IsCanMove = true;
	}

	public virtual void OnReturnToPool()
	{
		if (Bullet.AllBullets.Contains(this)) Bullet.AllBullets.Remove(this);
	}

	public virtual void OnPop() {}
	public virtual void OnPush() {}

	protected void Update()
	{
		// A bullet past its z limit explodes with no obstacle, so handlers receive a null
		// Obstacle.
		if (this.IsCanMove)
		{
			if (this.CachedTransform.position.z > this.distance)
			{
				this.FireOnExplode();
				this.IsCanMove = false;
			}
		}
	}

	protected void FixedUpdate()
	{
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
			if (!this.IsHitted)
			{
				// Hit checks run before Move: a hit sets IsCanMove to false, so the bullet does
				// not move on that step.
				this.CheckTargets();
			}
			if (this.IsCanMove)
			{
				CheckCoinsIncrease();
				this.Move();
			}
		}
	}

	public float GetDamage(LevelComponentType lc)
	{
        // Per-hit damage is 100 divided by the hit count plus 0.5. Example: 4 hits gives 25.5, and
        // four such hits add up to 102.
        float distDamage = 100f / SingletonMonoBehaviour<HTKManager>.Instance.GetHitsCount(this.GunId, lc);
		float delta = 0.5f;
        return distDamage + delta;
	}

	/// <summary>
	/// Adds directionParam to the unit aim without normalizing the sum. Unlike the other overloads,
	/// it applies no jitter and does no immediate hit check.
	/// </summary>
	public virtual void Fire(Vector3 directionParam)
	{
		this.target = GetNearestTargetForPosition(this.CachedTransform.position, this.distance);
		this.direction = directionParam + (target == null ? DefaultDirection : (this.target.BulletTargetPosition - this.CachedTransform.position).normalized);
		this.IsHitted = false;
	}

	public virtual void Fire()
	{
		this.target = GetNearestTargetForPosition(this.CachedTransform.position, this.distance);
		SetDirectionParams();
	}

	/// <summary>
	/// First searches from the shifted x. If it finds nothing, or the target is closer than
	/// DISTANCE_ERROR in z, it searches again from the bullet's own position.
	/// </summary>
	public virtual void Fire(float xPos)
	{
		this.target = GetNearestTargetForPosition(new Vector3(xPos, this.CachedTransform.position.y,
			this.CachedTransform.position.z), this.distance);

		if (target == null || target.ActualPosition.z < DISTANCE_ERROR)
			this.target = GetNearestTargetForPosition(this.CachedTransform.position, this.distance);

		SetDirectionParams();
	}

	/// <summary>
	/// Keeps obstacles with 0 &lt; z &lt; frontDistance that trace the x line and lie within their
	/// mesh height in y. Of these it returns the one with the smallest z; on a tie, the earlier one
	/// in the list wins.
	/// </summary>
	public static LevelComponentObstacle GetNearestTargetForPosition(Vector3 myPos, float frontDistance)
	{
		var targets = LevelComponentObstacle.AllObstacles;
		LevelComponentObstacle currentBulletTarget = null;

		foreach (var target in targets)
		{
			if (target.IsNull() 
				|| !target.ShouldCollideWithBullet 
				|| target.ActualPosition.z <=0f 
				|| target.ActualPosition.z >= frontDistance
				|| !target.TraceXLine(myPos.x)
				|| Mathf.Abs(target.ActualPosition.y - myPos.y) >= target.MeshBounds.size.y
				||  (currentBulletTarget != null && currentBulletTarget.ActualPosition.z <= target.ActualPosition.z))
				
				continue;
			
			currentBulletTarget = target;
		}
		
		return currentBulletTarget;
	}

	/// <summary>
	/// Checking targets right after aiming lets an obstacle already inside the hit window be struck
	/// on the fire call itself.
	/// </summary>
	private void SetDirectionParams()
	{

		this.SetUpDirection();
		this.IsHitted = false;
		this.CheckTargets();
	}

	/// <summary>
	/// Upgrades each free, non-magnetized coin by one type step at most once, using the
	/// PerkCoinTypeIncreased flag. A coin qualifies when it is close in z and y and the bullet's
	/// x,z point lies in the rectangle between the coin's current and previous positions.
	/// </summary>
	private void CheckCoinsIncrease()
	{
		if (!shouldIncreaseCoins)
			return;

		for (int i = 0; i < Coin.AllCoins.Count; i++)
		{
			var coin = Coin.AllCoins[i];
			if (coin.IsInPool)
				continue;

			if (coin.IsMagnetize)
				continue;

			if (coin.PerkCoinTypeIncreased)
				continue;

			var zDifference = Mathf.Abs(coin.CachedTransform.position.z - CachedTransform.position.z);

			if (zDifference >= Coin.DISTANCE_TO_TRACK)
				continue;

			var yDifference = Mathf.Abs((CachedTransform.position - coin.CachedTransform.position).y);

			if (yDifference > Coin.COIN_RADIUS)
				continue;

			coinIncreaseSpace = Coin.GetCoinLootSpace(Coin.COIN_RADIUS, coin.CachedTransform.position, coin.CoinPreviousPosition);

			if (!coinIncreaseSpace.Contains(new Vector2(CachedTransform.position.x, CachedTransform.position.z)))
				continue;

			CoinTypeControl.UpdateTypeForCoin(coin, 1);
			coin.PerkCoinTypeIncreased = true;
		}
	}

	protected virtual DamageInfo GetDamageInfo(float damage)
	{
		return new DamageInfo(GunId, damage, damage, CachedTransform.position, CachedTransform.position, false, 0f, false, false);
	}

	protected virtual void Move()
	{
		// Adds the actor's current forward speed to the bullet's own velocity, so bullet speed is
		// measured relative to the running actor.
		this.CachedTransform.position += (this.direction*this.Speed + Vector3.forward * SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed) * Time.deltaTime;
	}

	/// <summary>
	/// Collects obstacles at or behind the bullet and less than DISTANCE_ERROR back. It damages the
	/// one with the lowest z. Example: bullet at z 20 with obstacles at 18 and 16 hits the one at
	/// 16.
	/// </summary>
	protected virtual void CheckTargets()
	{
		damageTargets.Clear();

		List<LevelComponentObstacle> enemies = LevelComponentObstacle.AllObstacles;
		for (int i = 0; i < enemies.Count; i++)
		{
			if (IsCollidableTarget(enemies[i]))
			{
				if (enemies[i].ActualPosition.z > CachedTransform.position.z)
				{
					continue;
				}

				if (CachedTransform.position.z - enemies[i].ActualPosition.z >= DISTANCE_ERROR)
				{
					continue;
				}

				if (!ShouldDamageTarget(enemies[i]))
				{
					continue;
				}

				damageTargets.Add(enemies[i]);
			}
		}

		if (damageTargets.Count > 0)
		{
			damageTargets.Sort((a, b) => a.ActualPosition.z.CompareTo(b.ActualPosition.z));
			ApplyDamage(damageTargets[0]);
		}
	}

	protected bool IsCollidableTarget(LevelComponentObstacle obstacle)
	{
		bool isCollidableTarget = false;
		
		if (obstacle != null && obstacle.ShouldCollideWithBullet)
		{
			if (obstacle.ActualPosition.z >= 0f)
			{
				isCollidableTarget = true;
			}
		}
		
		return isCollidableTarget;
	}
	
	/// <summary>
	/// Snaps the bullet x to -2, 0 or 2 before the trace test. The hit counts only if the bullet is
	/// at or below the obstacle top (y plus mesh height).
	/// </summary>
	protected bool ShouldDamageTarget(LevelComponentObstacle obstacle)
	{
		bool isShouldDamage = false;
		if (obstacle.TraceXLine(ApproximateBulletPosition(CachedTransform.position.x)))
		{
			if (obstacle.ActualPosition.y + obstacle.MeshBounds.size.y >= CachedTransform.position.y)
			{
				isShouldDamage = true;
			}
		}

		return isShouldDamage;
	}

	/// <summary>
	/// With an obstacle, the effect is parented to that obstacle's parent at the bullet's x,y and
	/// the obstacle's target z. Otherwise it goes on the next floor chunk, and if there is no such
	/// chunk it keeps whatever placement Clone gave it.
	/// </summary>
	protected virtual void CreateDestroyFx(LevelComponentObstacle hittedObstacle = null)
	{
		if (this.destroyFx != null)
		{
			var fx = ObjectPoolHelper.Clone(this.destroyFx);
			
			if (hittedObstacle != null)
			{
				fx.transform.parent = hittedObstacle.CachedTransform.parent;
				fx.transform.position = new Vector3(this.CachedTransform.position.x, this.CachedTransform.position.y, hittedObstacle.BulletTargetPosition.z);
			}
			else
			{
				var chunk = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.GetChunkAfterCurrent();
				if (chunk != null)
				{
					fx.transform.parent = chunk.transform;
					fx.transform.position = this.CachedTransform.position;
				}
			}

			fx.ResetFX();
		}
	}
	
	protected virtual void ApplyDamage(LevelComponentObstacle obstacle)
	{
		// This guard makes a bullet that has already stopped ignore further hits, for example a
		// second call in the same step.
		if (!this.IsCanMove)
			return;

		this.IsHitted = true;
		SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Destroy, MissionEventKey.Bullet);
		
		if (obstacle != null)
		{
			// If any OnApplyExtraDamage handler is attached, the handlers take over and the bullet
			// deals no direct damage.
			if(!this.FireOnApplyExtraDamage(obstacle))
			obstacle.ApplyDamageByBullet(this.GetDamageInfo(this.GetDamage(obstacle.ComponentType)));
		}
		
		this.CreateDestroyFx(obstacle);
		this.FireOnExplode(obstacle);
		this.IsCanMove = false;
		this.target = null;
	}

	protected void SetUpDirection()
	{
		this.direction = this.target != null ? (this.target.BulletTargetPosition - this.CachedTransform.position).normalized : DefaultDirection;

		// Example: with bursty 0.1, x and y each shift by up to ±0.1. The result is not
		// renormalized, so its length can exceed 1.
		this.direction += new Vector3(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f,1f), 0) * bursty;
	}

	/// <summary>
	/// Returns true whenever any handler is subscribed, whatever the handlers actually do.
	/// </summary>
	protected bool FireOnApplyExtraDamage(LevelComponentObstacle obstacle = null)
	{
		if (this.OnApplyExtraDamage != null)
		{
			this.OnApplyExtraDamage(new BulletExplodeInfo(this, obstacle, this.CachedTransform.position));

			return true;
		}

		return false;
	}

	protected void FireOnExplode(LevelComponentObstacle obstacle = null)
	{
		if (this.OnExplode != null)
		{
			this.OnExplode(new BulletExplodeInfo(this, obstacle, this.CachedTransform.position));
		}

		if(!string.IsNullOrEmpty(explosionSound))
		{
			SoundsManager.Play(explosionSound, CachedTransform.position);
		}
	}

	/// <summary>
	/// Examples: -1.5 becomes -2, 0.8 becomes 0, and exactly 1 becomes 0.
	/// </summary>
	protected float ApproximateBulletPosition(float bulletX)
	{
		if (bulletX < -1f)
		{
			return -2f;
		}
		if (bulletX > 1f)
		{
			return 2f;
		}

		return 0f;
	}
}
