/// <summary>
/// Adds the truncated perkCoef to the gun's AdditionalAmmoToPickUp; PerkManager shows this amount
/// divided by ammoPerShot.
/// </summary>
public class MoreAmmoPickedUp : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.AdditionalAmmoToPickUp += (int)perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.AdditionalAmmoToPickUp -= (int)perkCoef;
    }
    #endregion
}
