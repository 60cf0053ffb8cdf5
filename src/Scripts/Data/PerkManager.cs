/*
 * Builds the localized description of the perk a gun or hero has at a given level. The description
 * key is localized, and if the text holds the value tag, the tag is replaced by a number chosen by
 * perk type. Reload and multiplier perks get a truncated percentage, extra ammo gets a count per
 * shot, and other types get the raw coefficient. The gun and hero paths are separate copies, and
 * only the gun path has a FasterReload case.
 */
using UnityEngine;

public static class PerkManager
{
    public static string PERK_KEY = ".perk.";
    private static string PERC_DECRIPTION_VALUE_TAG = "%value_tag%";

    private static float DEFAULT_PERCENTAGE_VALUE = 1f;

    /// <summary>
    /// Replaces the value in description:
    /// For example:
    /// description from config - "Increase reloading speed by %value_tag%"
    /// output - "Increase reloading speed by 10%"
    /// </summary>
    /// <param name="gunLevel">level of gun</param>
    /// <param name="gun">gun</param>
    public static string PercDescriptionByLevel(int gunLevel, ShootingGun gun)
    {
        string result = LocalisationManager.Instance.GetTextByKey(gun.GetPerkByGunLevel(gunLevel).description);

        // Text without the tag comes back exactly as localized; Replace swaps every occurrence of
        // the tag.
        if (result.Contains(PERC_DECRIPTION_VALUE_TAG))
        {
            result = result.Replace(PERC_DECRIPTION_VALUE_TAG, GetDescriptionValue(gun.GetPerkByGunLevel(gunLevel), gun));
        }
        return result;
    }

    public static string HeroPercDescriptionByLevel(int heroLevel, HeroOutfit hero)
    {
        string result = LocalisationManager.Instance.GetTextByKey(hero.GetPerkByGunLevel(heroLevel).description);

        if (result.Contains(PERC_DECRIPTION_VALUE_TAG))
        {
            result = result.Replace(PERC_DECRIPTION_VALUE_TAG, HeroGetDescriptionValue(hero.GetPerkByGunLevel(heroLevel), hero));
        }
        return result;
    }

    private static string HeroGetDescriptionValue(PerkImplementation perk, HeroOutfit gun)
    {
        string result = perk.perkCoef.ToString();
        switch (perk.Type)
        {
            case PerkType.ChestCoinsMultiplier:
                // With a max of 1 the coefficient reads as a fraction, so perkCoef 0.25 gives
                // "25".
                result = GetPercentageValue(DEFAULT_PERCENTAGE_VALUE, perk.perkCoef).ToString();
                break;
            case PerkType.DestroyPointsMultiplier:
                result = GetPercentageValue(DEFAULT_PERCENTAGE_VALUE, perk.perkCoef).ToString();
                break;
            case PerkType.MoreAmmoPickedUp:
                // For example, perkCoef 30 and ammoPerShot 4 give 30 / 4 = 7.5, which is truncated
                // to "7".
                result = ((int)((float)perk.perkCoef / (float)gun.Implementation.ammoPerShot)).ToString();
                break;
        }
        return result;
    }

    private static string GetDescriptionValue(PerkImplementation perk, ShootingGun gun)
    {
        string result = perk.perkCoef.ToString();
        switch (perk.Type)
        {
            case PerkType.FasterReload:
                // Percent of the default reload time, taken from the coefficient's magnitude: a
                // default of 2 and perkCoef -0.5 give 0.5 / 2 * 100 = 25.
                result = GetPercentageValue(gun.GetDefaultReloadDuration(), perk.perkCoef).ToString();
                break;
            case PerkType.ChestCoinsMultiplier:
                result = GetPercentageValue(DEFAULT_PERCENTAGE_VALUE, perk.perkCoef).ToString();
                break;
            case PerkType.DestroyPointsMultiplier:
                result = GetPercentageValue(DEFAULT_PERCENTAGE_VALUE, perk.perkCoef).ToString();
                break;
            case PerkType.MoreAmmoPickedUp:
                result = ((int)((float)perk.perkCoef / (float)gun.Implementation.ammoPerShot)).ToString();
                break;
        }
        return result;
    }

    private static int GetPercentageValue(float maxValue, float currentValue)
    {
        // Takes the absolute value of currentValue, so negative coefficients still read as
        // positive, and the cast truncates toward zero: 0.333 over 1 gives 33.
        return (int)((Mathf.Abs(currentValue) / maxValue) * 100f);
    }
}
