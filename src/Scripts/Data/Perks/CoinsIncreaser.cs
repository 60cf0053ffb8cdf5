/// <summary>
/// Marks the gun as a coins increaser while active. The coefficient is not used, and hero
/// activation only flips IsActive.
/// </summary>
public class CoinsIncreaser : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        gun.IsCoinsIncreaserGun = true;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        gun.IsCoinsIncreaserGun = false;
    }
    #endregion
}
