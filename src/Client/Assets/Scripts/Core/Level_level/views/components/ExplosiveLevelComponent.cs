using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveLevelComponent : LevelComponentObstacle
{
    private const int MULTIKILL_COUNT = 2;

    public static event Action OnMultikillEvent;

    [SerializeField]
    private float explosionRadius = 5f;

    public virtual void OverridePrefab(GameObject oldPrefab)
    {
        ExplosiveLevelComponent oldComponent = oldPrefab.GetComponent<ExplosiveLevelComponent>();
        if (oldComponent != null)
        {
            explosionRadius = oldComponent.explosionRadius;
        }
    }

    protected override void DestroyObstacle(bool isAoeDamage)
    {
        if (IsDestroyed)
        {
            return;
        }
        base.DestroyObstacle(isAoeDamage);
        Explode();
    }

    private void Explode()
    {
        int killed = 0;
        foreach (LevelComponentObstacle obstacle in new List<LevelComponentObstacle>(AllObstacles))
        {
            if (obstacle == this || obstacle.IsDestroyed || obstacle.IsHidden)
            {
                continue;
            }
            float distance = Vector3.Distance(obstacle.ActualPosition, ActualPosition);
            if (distance <= explosionRadius)
            {
                obstacle.ProcessExplosion(ActualPosition, 1f - distance / explosionRadius);
                killed++;
            }
        }
        if (killed >= MULTIKILL_COUNT && OnMultikillEvent != null)
        {
            OnMultikillEvent();
        }
    }
}
