/*
 * Base perk whose config fields give its type, strength, description key and price key. Price and
 * currency are looked up from the matching price tier on each read. There are two overload pairs,
 * one for a ShootingGun and one for a HeroOutfit, and both only flip IsActive, so each subclass
 * calls base and then adds its own effect.
 */
using System;
using UnityEngine;

[Serializable]
public class PerkImplementation
{
    public bool IsActive { get; set; }

    public string type;
    public float perkCoef;

    public string description;
    public string priceKey;

    public int Price
    {
        get
        {
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(this.priceKey).CurrencyAmoount;
        }
    }

    public InGameCurrencyType Currency
    {
        get
        {
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(this.priceKey).Currency;
        }
    }

    public PerkType Type
    {
        get
        {
            return (PerkType)Enum.Parse(typeof(PerkType), this.type);
        }
    }

    public virtual void ActivatePerk(ShootingGun gun)

    {
        IsActive = true;
    }

    public virtual void DeactivatePerk(ShootingGun gun)
    {
        IsActive = false;
    }

    public virtual void ActivatePerk(HeroOutfit gun)

    {
        IsActive = true;
    }

    public virtual void DeactivatePerk(HeroOutfit gun)
    {
        IsActive = false;
    }
}
