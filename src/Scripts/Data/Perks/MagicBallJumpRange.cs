/*
 * Perk that adds perkCoef to a WizardGun's AdditionalJumpRange on activation and removes it on
 * deactivation, keeping the fractional value. Any other gun only gets an error log naming this
 * perk type and the gun's id.
 */
using TinyTeam;
using UnityEngine;

public class MagicBallJumpRange : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        if (gun is WizardGun)
        {
            (gun as WizardGun).AdditionalJumpRange += perkCoef;
        }
        else
        {
            CustomDebug.LogError("YOU CAN'T ADD PERK OF TYPE - " + GetType() + " TO WEAPON - " + gun.GunId);
        }
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        if (gun is WizardGun)
        {
            (gun as WizardGun).AdditionalJumpRange -= perkCoef;
        }
        else
        {
            CustomDebug.LogError("YOU CAN'T ADD PERK OF TYPE - " + GetType() + " TO WEAPON - " + gun.GunId);
        }
    }
    #endregion
}
