/*
 * Perk that adds perkCoef to the MayhemMeterManager's WeaponMayhemDuration for either a gun or a
 * hero and subtracts it on deactivation. The value lives on a singleton, so an activation with no
 * matching deactivation leaves it raised for whatever reads it next.
 */
using UnityEngine;

public class LongerSuperCrash : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<MayhemMeterManager>.Instance.WeaponMayhemDuration += perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<MayhemMeterManager>.Instance.WeaponMayhemDuration -= perkCoef;
    }

    public override void ActivatePerk(HeroOutfit gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<MayhemMeterManager>.Instance.WeaponMayhemDuration += perkCoef;
    }

    public override void DeactivatePerk(HeroOutfit gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<MayhemMeterManager>.Instance.WeaponMayhemDuration -= perkCoef;
    }
    #endregion
}
