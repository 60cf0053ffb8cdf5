/// <summary>
/// Only the hero overloads are overridden: they add the truncated perkCoef to the shared
/// MultiplierManager's CurrentWeaponMultiplier and subtract it on deactivation. A gun activation
/// only flips IsActive.
/// </summary>
public class HigherBaseMultiplier : PerkImplementation
{
    #region Overrides of Perk


    public override void ActivatePerk(HeroOutfit gun)
    {
        base.ActivatePerk(gun);
        SingletonMonoBehaviour<MultiplierManager>.Instance.CurrentWeaponMultiplier += (int)perkCoef;
    }

    public override void DeactivatePerk(HeroOutfit gun)
    {
        base.DeactivatePerk(gun);
        SingletonMonoBehaviour<MultiplierManager>.Instance.CurrentWeaponMultiplier -= (int)perkCoef;
    }
    #endregion
}
