/*
 * Handles one carriage of a train whose shared state lives on its TrainHolder. Damage, hits and
 * dash collisions are reported to the holder, which tracks whether the train is destroyed, shot or
 * already counted in a dash. Area damage is applied at full value, and destruction effects spawn
 * only once the holder's speed is set and the carriage is within 3 units of the centre on x.
 */
using System;
using UnityEngine;

public class TrainCarriage : LevelComponentObstacle
{
  private const float VISIBLE_POSITION_X = 3f;

  [SerializeField] private TrainHolder holder;
  [SerializeField] private tmTextureRender textureRender;

  private float currentSpeed;

  private bool IsDestroyControlCanBeSpawned
  {
    get
    {
      var result = false;

      if (holder.IsSpeedSet)
      {
        if (Mathf.Abs(CachedTransform.position.x) <= VISIBLE_POSITION_X)
        {
          result = true;
        }
      }

      return result;
    }
  }

  protected override Transform DashFxRoot
  {
    get
    {
      return holder.transform;
    }
  }

  public float CurrentSpeed
  {
    get;
    set;
  }

  public bool IsSpeedSet
  {
    get;
    set;
  }

  public override void OnCreateFromPool()
  {
    base.OnCreateFromPool();

    IsSpeedSet = false;
  }

  public override void ApplyDamageByBullet(DamageInfo info)
  {
    if (!info.isAoeDamage)
    {
      base.ApplyDamageByBullet(info);
    }
    else
    {
      // Area damage has its value replaced with the full damage before the base applies it.
      info.damageValue = info.fullDamage;
      base.ApplyDamageByBullet(info);
    }

    if (IsDestroyed)
    {
      holder.DestroyCarriage(this);
    }
  }

  protected override void DestroyObstacle(bool isAoeDamage)
  {
    // Only the first carriage destroyed while the holder is intact passes true; it then marks the
    // holder destroyed, so later carriages pass false.
    DestroyObstacle(isAoeDamage, !holder.IsDestroyed);

    if (!holder.IsDestroyed)
    {
      holder.IsDestroyed = true;
    }
  }

  protected virtual void OnDisable()
  {
    // Deactivation moves the carriage to y = -5 and keeps its x and z.
    CachedTransform.position = new Vector3(CachedTransform.position.x, -5f, CachedTransform.position.z);
  }

  protected override void OnPlayerFullCollision(Collider my, Collider other)
  {
    base.OnPlayerFullCollision(my, other);

    // Before the train has been shot, a hit is shown as a player collision; after that, it
    // destroys this carriage instead.
    if (!holder.IsShooted)
    {
      SingletonMonoBehaviour<Actor>.Instance.DisplayFullCollision(this, HitType);
    }
    else
    {
      OnFullHit();
    }
  }

  public override void OnFullHit()
  {
    base.OnFullHit();

    DestroyObstacle();
    holder.DestroyCarriage(this);
  }

  protected override void PlayDestruction(DestroyPhysicsControl physicsControl, Transform root, Vector3 position, Action<GameObject> postAction = null)
  {
    if (IsDestroyControlCanBeSpawned)
    {
      base.PlayDestruction(physicsControl, root, position, (g) =>
      {
        if (!g.IsNull())
        {

        }
        else
        {
          CustomDebug.LogError(
            "TrainCarriage : PlayDestruction : part is null");
        }
      });
    }
  }

  public override void ProcessDashCollision(bool withPoints)
  {
    // With points, only the first carriage of the holder runs the base dash handling. Without
    // points, the carriage runs the base handling once the holder's speed is set; otherwise it
    // destroys itself, shakes the camera and raises the dash-destroyed event.
    if (withPoints)
    {
      if (holder.IsDestroyedInDash)
      {
        return;
      }

      holder.IsDestroyedInDash = true;
      base.ProcessDashCollision(true);
    }
    else
    {
      if (holder.IsSpeedSet)
      {
        base.ProcessDashCollision(false);
      }
      else
      {
        DestroyObstacle();
        ShakeCameraInDashCollision();
        FireOnDestroyedInDash();
      }
    }
  }
}
