/*
 * A tutorial segment in which the player must shoot the nearest obstacle ahead in the segment's x
 * lane. While it is open, the gun view is active and the obstacle's floor-tagged collider is
 * retagged as a wall. If the obstacle reaches z 0 undestroyed and the actor is not fully collided,
 * the segment starts a rewind; ending the rewind resets the closed state, so closing is tried
 * again. Completion and finality both depend on the obstacle being destroyed, and Close does its
 * work only then. Any ammo change while open hides the hint and disables the configured colliders.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Behaiviour for tutorial enemy shooting phase.
/// </summary>
public class TutorialShootAction : TutorialLocomotionAction
{
    [SerializeField]
    private Collider[] collidersToDisable;

    private LevelComponentObstacle targetObstacle;
    private Collider targetObstacleRoofCollider;

    private LevelComponentObstacle TargetObstacle
    {
        get
        {
            // The search runs only while no target is cached, so it repeats every access if none
            // is found.
            if (targetObstacle == null)
            {
                List<LevelComponentObstacle> obstacles = LevelComponentObstacle.AllObstacles;

                LevelComponentObstacle theNearestObstacle = null;

                foreach (var o in obstacles)
                {
                    // Example: with the segment at z 5 and x 0, and lane-matching obstacles at z
                    // 20 and z 12, the one at z 12 is chosen. An obstacle at exactly z 5 is
                    // excluded by the strict comparison.
                    if (o.ActualPosition.z > CachedTransform.position.z && o.TraceXLine(CachedTransform.position.x))
                    {
                        if (theNearestObstacle == null || (o.ActualPosition.z < theNearestObstacle.ActualPosition.z))
                        {
                            theNearestObstacle = o;
                        }
                    }
                }

                targetObstacle = theNearestObstacle;
            }
            return targetObstacle;
        }
    }

    private Collider TargetObstacleRoofCollider
    {
        get
        {
            // Takes the first child collider tagged as floor.
            if (targetObstacleRoofCollider == null)
            {
                Collider[] colliders = TargetObstacle.GetComponentsInChildren<Collider>();
                foreach (var c in colliders)
                {
                    if (c.CompareTag(Tags.FloorTag))
                    {
                        targetObstacleRoofCollider = c;
                        break;
                    }
                }
            }
            return targetObstacleRoofCollider;
        }
    }

    protected override bool IsFinal
    {
        get
        {
            // Final only when the base flag is set and the target is destroyed, so closing before
            // destruction does not complete the tutorial.
            return base.IsFinal && TargetObstacle.IsDestroyed;
        }
    }

    public override bool IsCompleted
    {
        get
        {
            return TargetObstacle.IsDestroyed;
        }
    }

    public override bool IsSpeedReversed
    {
        get
        {
            return base.IsSpeedReversed;
        }
        set
        {
            base.IsSpeedReversed = value;
            if (base.IsSpeedReversed)
            {
                GunViewController.Instance.IsActive = false;
            }
            else
            {
                GunViewController.Instance.IsActive = true;
                // Resetting IsClosed lets UpdateState close the segment again after the rewind.
                // Setting it false triggers no Close.
                IsClosed = false;
            }
            // The tutorial ammo reset runs on every assignment, whether rewinding starts or ends.
            GunViewController.Instance.CurrentWeapon.ResetAmmoByTutorial();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ShootingGun.OnAmmoChanged += ShootingGun_OnAmmoChanged;
    }

    protected override void OnDisable()
    {
        ShootingGun.OnAmmoChanged -= ShootingGun_OnAmmoChanged;
    }


    protected override void UpdateState()
    {
        base.UpdateState();
        if (IsOpened)
        {
            // The obstacle has reached the player's z without being destroyed, so a rewind starts
            // unless one is already running.
            if (TargetObstacle.ActualPosition.z <= 0f && !TargetObstacle.IsDestroyed && !IsSpeedReversed)
            {
                if (!Actor.Instance.isFullCollided)
                {
                    IsSpeedReversed = true;
                }
            }
        }
    }

    protected override void Open()
    {
        base.Open();
        GunViewController.Instance.IsActive = true;
        if (TargetObstacleRoofCollider != null)
        {
            // Retagged while the segment is open; Close sets the tag back to floor once the
            // obstacle is destroyed.
            TargetObstacleRoofCollider.tag = Tags.WallTag;
        }

    }

    protected override void Close()
    {
        // If the obstacle still stands, the hint, gun and tag are left as they are.
        if (TargetObstacle.IsDestroyed)
        {
            base.Close();
            GunViewController.Instance.IsActive = false;
            GunViewController.Instance.CurrentWeapon.ResetAmmoByTutorial();

            if (TargetObstacleRoofCollider != null)
            {
                TargetObstacleRoofCollider.tag = Tags.FloorTag;
            }
        }
    }

    private void ShootingGun_OnAmmoChanged(int ammo)
    {
        // Reacts only between open and close, the first ammo change counting as the player having
        // fired.
        if (IsOpened && !IsClosed)
        {
            HideHint();
            foreach (var c in collidersToDisable)
            {
                c.isTrigger = true;
                c.enabled = false;
            }
        }
    }
}
