/*
 * Perk that turns a PirateGun's extra area damage flag on at activation and off at deactivation.
 * Any other gun gets an error log instead, while the base call has already set IsActive.
 */
using TinyTeam;
using UnityEngine;

public class AoeAnnihilation : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        if (gun is PirateGun)
        {
            (gun as PirateGun).SetExtraAoeDamage(true);
        }
        else
        {
            CustomDebug.LogError("YOU CAN'T ADD PERK OF TYPE - " + GetType() + " TO WEAPON - " + gun.GunId);
        }
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        if (gun is PirateGun)
        {
            (gun as PirateGun).SetExtraAoeDamage(false);
        }
        else
        {
            CustomDebug.LogError("YOU CAN'T ADD PERK OF TYPE - " + GetType() + " TO WEAPON - " + gun.GunId);
        }
    }
    #endregion
}
