using System;
using UnityEngine;

[Serializable]
public class GunData
{
    public Transform muzzle;
    public Outfit[] view;
    public ParticleSystem[] shootVfx;

    public void PlayShootVfx()
    {
        Ability.ResetFX(shootVfx);
    }
}
