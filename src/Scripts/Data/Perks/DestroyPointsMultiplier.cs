/*
 * Adds perkCoef to the static destroy-points multiplier on LevelComponentObstacle, which every
 * obstacle shares, and subtracts it again on deactivation.
 */
using UnityEngine;

public class DestroyPointsMultiplier : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        LevelComponentObstacle.DESTROY_POINTS_MULTIPLIER += perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        LevelComponentObstacle.DESTROY_POINTS_MULTIPLIER -= perkCoef;
    }
    #endregion
}
