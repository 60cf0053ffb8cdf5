/// <summary>
/// Perk that raises the magnet ability's extra duration on the shared AbilityManager by perkCoef
/// and lowers it by the same amount on deactivation, with identical gun and hero overloads. An
/// unpaired call leaves the shared sum off by perkCoef.
/// </summary>
public class AddMagnetDuration : PerkImplementation
{
    #region Overrides of Perk
    public override void ActivatePerk(ShootingGun gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.AdditionalDuration += perkCoef;
    }

    public override void DeactivatePerk(ShootingGun gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.AdditionalDuration -= perkCoef;
    }

    public override void ActivatePerk(HeroOutfit gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.AdditionalDuration += perkCoef;
    }

    public override void DeactivatePerk(HeroOutfit gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.AdditionalDuration -= perkCoef;
    }
    #endregion
}
