/*
 * Perk that enables the treasure chest coin multiplier on a gun or hero and adds perkCoef to it.
 * Deactivation clears the flag and subtracts perkCoef, so the multiplier returns to its earlier
 * value only when calls are paired.
 */
using UnityEngine;

public class ChestCoinsMultiplier : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.IsTreasureChestCoinsMultiplierEnabled = true;
        gun.TreasureChestCoinsMultiplier += perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.IsTreasureChestCoinsMultiplierEnabled = false;
        gun.TreasureChestCoinsMultiplier -= perkCoef;
    }

    public override void ActivatePerk(HeroOutfit gun)
    {
        base.ActivatePerk(gun);
        gun.IsTreasureChestCoinsMultiplierEnabled = true;
        gun.TreasureChestCoinsMultiplier += perkCoef;
    }

    public override void DeactivatePerk(HeroOutfit gun)
    {
        base.DeactivatePerk(gun);
        gun.IsTreasureChestCoinsMultiplierEnabled = false;
        gun.TreasureChestCoinsMultiplier -= perkCoef;
    }
    #endregion
}
