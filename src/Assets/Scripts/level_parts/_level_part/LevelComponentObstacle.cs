using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelComponentObstacle : LevelComponentCollided
{
	private const float MAX_HEALTH = 100f;
	private const float DESTRUCTION_PULSE = 10f;

	public static float DESTROY_POINTS_MULTIPLIER = 1f;

	public static event Action OnDestroyed;
	public static event Action OnDestroyedInDash;

	private static readonly List<LevelComponentObstacle> allObstacles = new List<LevelComponentObstacle>();

	[SerializeField] private ObstacleHitType hitType;
	[SerializeField] private Transform bulletTarget;
	[SerializeField] private bool collideWithBullet = true;
	[SerializeField] private int destroyPoints;
	[SerializeField] private GameObject destroyFxTemplate;
	[SerializeField] private DestroyPhysicsControl destroyControlTemplate;

	private float health = MAX_HEALTH;

	public static List<LevelComponentObstacle> AllObstacles
	{
		get { return allObstacles; }
	}

	public virtual ObstacleHitType HitType
	{
		get { return hitType; }
	}

	public bool IsDestroyed { get; protected set; }

	public DecorLocationType CurrentLocationType { get; set; }

	public Transform BulletTarget
	{
		get { return bulletTarget != null ? bulletTarget : CachedTransform; }
	}

	public Vector3 BulletTargetPosition
	{
		get { return BulletTarget.position; }
	}

	public bool ShouldCollideWithBullet
	{
		get { return collideWithBullet && !IsDestroyed && !IsHidden; }
	}

	protected virtual GameObject DestroyFxTemplate
	{
		get { return destroyFxTemplate; }
	}

	protected virtual DestroyPhysicsControl DestroyControlTemplate
	{
		get { return destroyControlTemplate; }
	}

	protected virtual Transform DashFxRoot
	{
		get { return CachedTransform; }
	}

	public override void OnCreateFromPool()
	{
		base.OnCreateFromPool();
		IsDestroyed = false;
		health = MAX_HEALTH;
		if (!allObstacles.Contains(this))
		{
			allObstacles.Add(this);
		}
	}

	public override void OnReturnToPool()
	{
		base.OnReturnToPool();
		allObstacles.Remove(this);
	}

	protected virtual void OnDestroy()
	{
		allObstacles.Remove(this);
	}

	public override void OnTriggerEntered(Collider my, Collider other)
	{
		if (IsDestroyed)
		{
			return;
		}
		OnPlayerAnyCollision(my, other);
		if (other != null && !TraceXLine(other.bounds.center.x))
		{
			OnPlayerHalfCollision(my, other);
		}
		else
		{
			OnPlayerFullCollision(my, other);
		}
	}

	protected override void OnPlayerHalfCollision(Collider my, Collider other)
	{
		SingletonMonoBehaviour<Actor>.Instance.DisplayHalfCollision(this, HitType);
	}

	public virtual Collider[] GetColliders()
	{
		return GetComponentsInChildren<Collider>();
	}

	public void ApplyDamage(float damage)
	{
		if (IsDestroyed)
		{
			return;
		}
		health -= damage;
		if (health <= 0f)
		{
			DestroyObstacle();
		}
	}

	public virtual void ApplyDamageByBullet(DamageInfo info)
	{
		if (IsDestroyed)
		{
			return;
		}
		health -= info.damageValue;
		if (health <= 0f)
		{
			DestroyObstacle(info.isAoeDamage);
		}
	}

	public void DestroyByAirStrike()
	{
		DestroyObstacle(true);
	}

	public virtual void ProcessDashCollision(bool withPoints = true)
	{
		DestroyObstacle(false, withPoints);
		ShakeCameraInDashCollision();
		if (withPoints)
		{
			FireOnDestroyedInDash();
		}
	}

	public virtual void ProcessExplosion(Vector3 positionOfDetonation, float explosionCoef)
	{
		if (IsDestroyed)
		{
			return;
		}
		DestroyObstacle(true);
		DestroyPhysicsControl parts = DestroyControlTemplate;
		if (parts != null)
		{
			PlayDestruction(parts, CachedTransform.parent, ActualPosition, g => g.GetComponent<DestroyPhysicsControl>().Explode(DESTRUCTION_PULSE * explosionCoef, ActualPosition - positionOfDetonation));
		}
	}

	protected void DestroyObstacle()
	{
		DestroyObstacle(false);
	}

	protected virtual void DestroyObstacle(bool isAoeDamage)
	{
		DestroyObstacle(isAoeDamage, true);
	}

	protected void DestroyObstacle(bool isAoeDamage, bool withPoints)
	{
		if (IsDestroyed)
		{
			return;
		}
		IsDestroyed = true;
		health = 0f;

		if (withPoints)
		{
			SingletonMonoBehaviour<Statistics>.Instance.Increment("DestroyPoints", Mathf.RoundToInt(destroyPoints * DESTROY_POINTS_MULTIPLIER));
			SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Destroy, MissionKey);
			if (OnDestroyed != null)
			{
				OnDestroyed();
			}
		}

		string additionalSound;
		SoundsManager.Play(SoundKeys.LevelComponentsExplosions.GetDestroySoundKey(this, out additionalSound), ActualPosition);
		if (!string.IsNullOrEmpty(additionalSound))
		{
			SoundsManager.Play(additionalSound, ActualPosition);
		}

		PlayDestroyFx(DestroyFxTemplate);
		if (!isAoeDamage && DestroyControlTemplate != null)
		{
			PlayDestruction(DestroyControlTemplate, CachedTransform.parent, ActualPosition);
		}
		DestroyAction();
	}

	protected void PlayDestroyFx(GameObject fxTemplate)
	{
		if (fxTemplate != null)
		{
			GameObject fx = ObjectPoolHelper.Clone(fxTemplate);
			fx.transform.parent = CachedTransform.parent;
			fx.transform.position = ActualPosition;
		}
	}

	protected virtual void PlayDestruction(DestroyPhysicsControl physicsControl, Transform root, Vector3 position, Action<GameObject> postAction = null)
	{
		GameObject parts = ObjectPoolHelper.Clone(physicsControl.gameObject);
		parts.transform.parent = root;
		parts.transform.position = position;
		if (postAction != null)
		{
			postAction(parts);
		}
	}

	protected void ShakeCameraInDashCollision()
	{
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.SmallShake();
	}

	protected void FireOnDestroyedInDash()
	{
		if (OnDestroyedInDash != null)
		{
			OnDestroyedInDash();
		}
	}
}
