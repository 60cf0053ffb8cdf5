/*
 * Perk that adds perkCoef to the MultiplierManager's BonusWeaponTimeToDecreaseMultiplier and
 * switches IsWeaponBonusTimeActivated on, with the same code for a gun or a hero. Deactivation
 * subtracts perkCoef and sets the flag to false. The sum lives on a singleton, so activation and
 * deactivation must be paired: perkCoef 2 added twice leaves 4 until both are removed.
 */
using UnityEngine;

public class LongerBonusMultiplayer : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<MultiplierManager>.Instance.BonusWeaponTimeToDecreaseMultiplier += perkCoef;
        SingletonMonoBehaviour<MultiplierManager>.Instance.IsWeaponBonusTimeActivated = true;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<MultiplierManager>.Instance.BonusWeaponTimeToDecreaseMultiplier -= perkCoef;
        SingletonMonoBehaviour<MultiplierManager>.Instance.IsWeaponBonusTimeActivated = false;
    }

    public override void ActivatePerk(HeroOutfit gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<MultiplierManager>.Instance.BonusWeaponTimeToDecreaseMultiplier += perkCoef;
        SingletonMonoBehaviour<MultiplierManager>.Instance.IsWeaponBonusTimeActivated = true;
    }

    public override void DeactivatePerk(HeroOutfit gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<MultiplierManager>.Instance.BonusWeaponTimeToDecreaseMultiplier -= perkCoef;
        SingletonMonoBehaviour<MultiplierManager>.Instance.IsWeaponBonusTimeActivated = false;
    }
    #endregion
}
