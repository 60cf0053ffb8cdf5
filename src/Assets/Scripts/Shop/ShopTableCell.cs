/*
 * Prices a gun or outfit through a real-money in-app purchase identified by realID. Each lookup
 * searches ShopManager's available in-app items again, and the localized price comes from the
 * store product JSON for the matching item. Sale prices are found by picking lower tiers of the
 * same product family, meaning ids that share the first two dot-separated parts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PriceDataReal : PriceData
{
	string realID;

	public PriceDataReal(string _realID)
	{
		realID = _realID;
	}

	public override void PreBuyAction(Gun gun, System.Action<StoreKitShopItem> buyAction, System.Action upgradeAction)
	{
		// When the item is not bought but no in-app item matches realID, control falls through to
		// an upgrade attempt.
		if (!gun.IsBought && (IapShopItem != null))
		{
			buyAction(IapShopItem);
		}
		else if (gun.TryToUpgradeLevel())
		{
			upgradeAction();
		}
	}

	public override void PreBuyAction(HeroOutfit gun, System.Action<StoreKitShopItem> buyAction, System.Action upgradeAction)
	{
		if (!gun.IsBought && (IapShopItem != null))
		{
			buyAction(IapShopItem);
		}
		else if (gun.TryToUpgradeLevel())
		{
			upgradeAction();
		}
	}

	public override bool BuyProduct()
	{
		if (IapShopItem != null)
		{
			// This only starts the purchase; the method returns false either way.
			IapShopItem.TryBuy();
		}

		return false;
	}

	public override string PriceIcon
	{
		get { return null; }
	}

	public override string PriceOfferIcon
	{
		get { return null; }
	}

	public override string PriceString
	{
		get
		{
			// Stays "0" when no in-app item matches realID.
			string priceString = "0";
			LLStoreProduct storeKitProduct = StoreKitProduct;
			if (storeKitProduct != null)
			{
				priceString = storeKitProduct.localizedPrice;
			}

			return priceString;
		}
	}

	public override bool IsPriceEnough
	{
		get { return false; }
	}

	public override bool IsAvailableProductPriceToShow
	{
		get
		{
			// Requires a matching item, a non-empty store price and a network connection.
			return (IapShopItem != null) && !IapShopItem.StoreKitPrice.Equals(string.Empty) &&
			       (Application.internetReachability != NetworkReachability.NotReachable);
		}
	}

	public override float PriceInCurrency
	{
		get { return 0; }
	}

	public bool IsAvaliblePurchase
	{
		
		get
		{
			bool isAvaliable = false;
			if (IapShopItem != null)
			{
				isAvaliable = ShopManager.Instance.CanMakePurchase;
			}

			return isAvaliable;
		}
	}

	List<StoreKitShopItem> LowPriceShopItemForAttachedProduct
	{
		// Needs IapShopItem to exist; the list keeps descending tier order, so index 0 is the
		// nearest lower tier.
		get { return AllShopItemForAttachedProduct.FindAll(x => x.Tier < IapShopItem.Tier); }
	}

	List<StoreKitShopItem> AllShopItemForAttachedProduct
	{
		get
		{
			// For an id like a.b.c the prefix is a.b, so the id needs at least two dot-separated
			// parts; ids are matched by substring, then sorted and reversed so the highest tier
			// comes first.
			string[] components = realID.Split('.');
			string idPrefixString = components[0] + "." + components[1];
			CustomDebug.Log("               " + idPrefixString);
			List<StoreKitShopItem> shopItems =
				ShopManager.Instance.AvailibleInApps.FindAll(x => x.ShopItemID.Contains(idPrefixString));
			shopItems.Sort((a, b) => a.Tier.CompareTo(b.Tier));
			shopItems.Reverse();

			return shopItems;
		}
	}

	StoreKitShopItem IapShopItem
	{
		get { return ShopManager.Instance.AvailibleInApps.Find(x => x.ShopItemID.Equals(realID)); }
	}

	LLStoreProduct StoreKitProduct
	{
		get
		{
			LLStoreProduct product = null;
			StoreKitShopItem iapShopItem = IapShopItem;
			if (iapShopItem != null)
			{
				product = MiniJSON.Json.Deserialize<LLStoreProduct>(LLStoreManager.GetProductJSONWithID(iapShopItem.PurchaseID));
			}

			return product;
		}
	}

	public override PriceData PriceDataWithSaleState(GunSaleState saleState)
	{
		PriceData priceData = null;
		// For family tiers 1, 2 and 3 with this item at tier 3, the lower tiers are [2, 1], so
		// SimpleSale picks tier 2 and SuperSale tier 1; other states, or too few lower tiers,
		// return null.
		switch (saleState)
		{
			case GunSaleState.SimpleSale:
				if (LowPriceShopItemForAttachedProduct.Count > 0)
				{
					priceData = new PriceDataReal(LowPriceShopItemForAttachedProduct[0].ShopItemID);
				}
				break;

			case GunSaleState.SuperSale:
				if (LowPriceShopItemForAttachedProduct.Count > 1)
				{
					priceData = new PriceDataReal(LowPriceShopItemForAttachedProduct[1].ShopItemID);
				}
				break;
		}

		return priceData;
	}
}
