/// <summary>
/// Adds the truncated perkCoef to AdditionalCharter, which ReloadableGun adds to its default clip
/// size to get Charger.
/// </summary>
public class AdditionalCharger : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.AdditionalCharter += (int)perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.AdditionalCharter -= (int)perkCoef;
    }
    #endregion
}
