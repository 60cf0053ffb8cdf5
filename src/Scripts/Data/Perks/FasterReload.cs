/*
 * Adds perkCoef to RemovedReloadDuration, which ReloadableGun sums with the default duration, so
 * perkCoef -0.5 on a default of 2 gives a reload of 1.5.
 */
using UnityEngine;

public class FasterReload : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.RemovedReloadDuration += perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.RemovedReloadDuration -= perkCoef;
    }
    #endregion
}
