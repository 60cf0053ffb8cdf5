/// <summary>
/// Adds perkCoef, truncated to int, to the air strike ability's BonusValue on the shared
/// AbilityManager. Only the gun overloads change it; hero activation just flips IsActive.
/// </summary>
public class AirStrikeMultiplier : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.BonusValue += (int)perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.BonusValue -= (int)perkCoef;
    }
    #endregion
}
