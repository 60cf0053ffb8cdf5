/// <summary>
/// Adds perkCoef, truncated to int, to the ResurrectionsAmount of a gun or hero and subtracts the
/// same number on deactivation. For example, perkCoef 1.0 grants one extra resurrection while the
/// perk is active.
/// </summary>
public class FreeRevive : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.ResurrectionsAmount += (int)perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.ResurrectionsAmount -= (int)perkCoef;
    }

    public override void ActivatePerk(HeroOutfit gun)
    {
        base.ActivatePerk(gun);
        gun.ResurrectionsAmount += (int)perkCoef;
    }

    public override void DeactivatePerk(HeroOutfit gun)
    {
        base.DeactivatePerk(gun);
        gun.ResurrectionsAmount -= (int)perkCoef;
    }
    #endregion
}
