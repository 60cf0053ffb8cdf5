/// <summary>
/// Raises the gun's AdditionalMaxAmmo by perkCoef truncated to int (2.9 gives 2) and lowers it by
/// the same amount on deactivation.
/// </summary>
public class AdditionalMaxAmmo : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.AdditionalMaxAmmo += (int)perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.AdditionalMaxAmmo -= (int)perkCoef;
    }
    #endregion
}
