/*
 * Pooled particle effect that, each time it is taken from the pool, rewinds every child
 * ParticleSystem and starts a timer. After lifetime seconds the object goes back through
 * ObjectPoolHelper or, when returnToPool is off, is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AutoDestroyFX : MonoBehaviour, IPoolCallback
{
    [SerializeField] private float lifetime;
    List<ParticleSystem> particles;
    [SerializeField] private bool returnToPool = true;

    public float PlaybackSpeed
    {
        set
        {
            // Setting a speed also rewinds each system to time zero.
            foreach (var p in Particles)
            {
                p.playbackSpeed = value;
                p.time = 0;
            }
        }
    }

    public List<ParticleSystem> Particles
    {
        get
        {
            // Filled once on first access, so particle systems added to the hierarchy later are
            // not picked up.
            if (particles == null)
            {
                particles = new List<ParticleSystem>();
                particles.AddRange(GetComponentsInChildren<ParticleSystem>());
            }

            return particles;
        }
    }

    public void OnCreateFromPool()
    {
        StartCoroutine(PlayFx());
        foreach (var p in Particles)
        {
            p.time = 0;
        }
    }

    public void OnReturnToPool()
    {
    }

    public void OnPop()
    {
    }

    public void OnPush()
    {
    }

    IEnumerator PlayFx()
    {
        yield return new WaitForSeconds(lifetime);

        if (returnToPool == true)
        {
            ObjectPoolHelper.ReturnToPool(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
