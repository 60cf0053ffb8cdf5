/*
 * Shows a store-kit gem pack in the shop. The price label stays hidden and clicks are ignored
 * until the store item supplies a price; then the price is shown and clicks pass to the base shop
 * item. While enabled, it listens to the item's price and purchase events, and it stops listening
 * on disable.
 */
using UnityEngine;

public class GUIGemsShopItem : GUIShopItem
{
	[SerializeField]
	RectTransform rectPrice;
	/// <summary>
	/// Set to true only by UnLockBuy once the item is available. While it is false,
	/// OnBuyButtonClicked swallows clicks.
	/// </summary>
	bool isCanCheckBuy = false;

	public override void UpdateButtonState ()
	{

	}

	private void UnLockBuy()
	{
		// An unavailable item keeps its price hidden and buying locked. The sync sprite and its
		// tween, when present, are switched off before the price is revealed.
		if(ShopItemInfo.Availible) {
			if (syncSprite != null) {
				syncSprite.gameObject.SetActive(false);
				SyncTween.enabled = false;
			}
			Utils.SetActive(rectPrice.gameObject, true);
			isCanCheckBuy = true;
		}
	}
	
	protected override void UpdateShopInfoData ()
	{
		RegistAction(true);
		// The price stays hidden until UpdatePrice runs UnLockBuy. Registering first means a later
		// OnPriceChanged calls UpdatePrice again.
		Utils.SetActive(rectPrice.gameObject, false);
		base.UpdateShopInfoData ();
	}

	protected override void UpdatePrice (bool useLargeIcon = false)
	{
		price.IsIconHidden = true;
		// The cast requires shopItemInfo to be a StoreKitShopItem. For example, unit "USD" with
		// PriceSDK 1234.5 formats through N2 as "USD 1,234.50" under a culture with comma
		// grouping.
		StoreKitShopItem storeKitItem = (StoreKitShopItem)shopItemInfo;
		price.SetPrice(string.Format ("{0} {1:N2}", storeKitItem.CurrencyUnit, storeKitItem.PriceSDK), false);
		UnLockBuy();
	}

	protected override void OnBuyButtonClicked(GameObject obj)
	{
		if(isCanCheckBuy) {
			base.OnBuyButtonClicked(obj);
		}
	}

	/// <summary>
	/// Runs on the store item's OnPriceChanged, so a price that arrives late still refreshes the
	/// label and unlocks buying.
	/// </summary>
	void HandleOnPriceChanged (StoreKitShopItem obj)
	{
		UpdatePrice(false);
	}

	protected virtual void OnEnable() {
		base.OnEnable();
		RegistAction(true);
	}

	/// <summary>
	/// True adds the three handlers and false removes them. Nothing happens while shopItemInfo is
	/// null.
	/// </summary>
	private void RegistAction(bool isRegist) {
		if(shopItemInfo != null) {
			StoreKitShopItem storeKitShopItemInfo = (StoreKitShopItem)shopItemInfo;
			if(isRegist) {
				storeKitShopItemInfo.OnPriceChanged += HandleOnPriceChanged;
				storeKitShopItemInfo.OnItemPurchased += HandleOnItemPurchased;
				storeKitShopItemInfo.OnItemPurchaseFailed += HandleOnItemPurchaseFailed;
			} else {
				storeKitShopItemInfo.OnPriceChanged -= HandleOnPriceChanged;
				storeKitShopItemInfo.OnItemPurchased -= HandleOnItemPurchased;
				storeKitShopItemInfo.OnItemPurchaseFailed -= HandleOnItemPurchaseFailed;
			}
		}
	}

	private void OnDisable() {
		// Detaches onBuy from the button's UnityEngine.UI.Button onClick before the store item
		// events are dropped.
		buyButton.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(onBuy); 
		RegistAction(false);
	}
}
