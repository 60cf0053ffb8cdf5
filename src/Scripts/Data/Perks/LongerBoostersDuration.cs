/*
 * Adds perkCoef to the static Ability.BonusDuration, shared by all abilities, and takes it back on
 * deactivation. Hero activation only flips IsActive.
 */
using UnityEngine;

public class LongerBoostersDuration : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        Ability.BonusDuration += perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        Ability.BonusDuration -= perkCoef;
    }
    #endregion
}
