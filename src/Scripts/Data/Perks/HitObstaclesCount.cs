/*
 * Perk that raises the number of extra obstacles a shot can hit, for the two gun types that expose
 * AdditionalObstaclesToHit. Activation and deactivation check for AstronautGun first, then
 * ShotgunGun, and add or subtract the truncated perkCoef. Any other gun only gets an error log,
 * yet the base call has still marked the perk active or inactive.
 */
using TinyTeam;
using UnityEngine;

public class HitObstaclesCount : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        if (gun is AstronautGun)
        {
            (gun as AstronautGun).AdditionalObstaclesToHit += (int)perkCoef;
        }
        else if (gun is ShotgunGun)
        {
            (gun as ShotgunGun).AdditionalObstaclesToHit += (int)perkCoef;
        }
        else
        {
            CustomDebug.LogError("YOU CAN'T ADD PERK OF TYPE - " + GetType() + " TO WEAPON - " + gun.GunId);
        }
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        if (gun is AstronautGun)
        {
            (gun as AstronautGun).AdditionalObstaclesToHit -= (int)perkCoef;
        }
        else if(gun is ShotgunGun)
        {
            (gun as ShotgunGun).AdditionalObstaclesToHit -= (int)perkCoef;
        }
        else
        {
            CustomDebug.LogError("YOU CAN'T ADD PERK OF TYPE - " + GetType() + " TO WEAPON - " + gun.GunId);
        }
    }
    #endregion
}
