/// <summary>
/// Calls the gun's SetShootWithoutReloading with true on activation and false on deactivation;
/// perkCoef is not used.
/// </summary>
public class ShootWithoutReloading : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.SetShootWithoutReloading(true);
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.SetShootWithoutReloading(false);
    }
    #endregion
}
