using System;

public class PriceDataInGame : PriceData
{
    private const string COINS_ICON = "coins_store";
    private const string GEMS_ICON = "gems_store";

    public PriceDataInGame(PriceTierManager.PriceTier priceTier)
    {
        PriceTier = priceTier;
    }

    public PriceTierManager.PriceTier PriceTier { get; private set; }

    /// <summary>
    /// Spends the price from the profile; when the profile is short of it, refuses and offers the missing currency in
    /// the mini-bank
    /// </summary>
    public override bool BuyProduct()
    {
        if (!IsPriceEnough)
        {
            if (PriceTier.Currency == InGameCurrencyType.Coins)
            {
                UIManager.Instance.ShowNoCoinsPopup(PriceTier.CurrencyAmoount - Profile.Instance.Coins, null);
            }
            else if (PriceTier.Currency == InGameCurrencyType.Gems)
            {
                UIManager.Instance.ShowNoGemsPopup(PriceTier.CurrencyAmoount - Profile.Instance.Gems, null);
            }
            return false;
        }
        if (PriceTier.Currency == InGameCurrencyType.Coins)
        {
            Profile.Instance.Coins -= PriceTier.CurrencyAmoount;
        }
        else if (PriceTier.Currency == InGameCurrencyType.Gems)
        {
            Profile.Instance.Gems -= PriceTier.CurrencyAmoount;
        }
        return true;
    }

    public override void PreBuyAction(Gun gun, Action<StoreKitShopItem> buyAction, Action upgradeAction)
    {
        if (gun.TryToUpgradeLevel())
        {
            upgradeAction();
        }
    }

    public override void PreBuyAction(HeroOutfit gun, Action<StoreKitShopItem> buyAction, Action upgradeAction)
    {
        if (gun.TryToUpgradeLevel())
        {
            upgradeAction();
        }
    }

    public override string PriceString { get { return PriceTier.CurrencyAmoount.ToString(); } }

    public override string PriceIcon { get { return PriceTier.Currency == InGameCurrencyType.Coins ? COINS_ICON : GEMS_ICON; } }

    public override string PriceOfferIcon { get { return PriceIcon; } }

    public override bool IsPriceEnough
    {
        get
        {
            switch (PriceTier.Currency)
            {
                case InGameCurrencyType.Coins:
                    return Profile.Instance.IsEnoughCoins(PriceTier.CurrencyAmoount);
                case InGameCurrencyType.Gems:
                    return Profile.Instance.IsEnoughGems(PriceTier.CurrencyAmoount);
                default:
                    return false;
            }
        }
    }

    public override bool IsAvailableProductPriceToShow { get { return true; } }

    public override float PriceInCurrency { get { return PriceTier.CurrencyAmoount; } }

    public override PriceData PriceDataWithSaleState(GunSaleState saleState)
    {
        return null;
    }
}
