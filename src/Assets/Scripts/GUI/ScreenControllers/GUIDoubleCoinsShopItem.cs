/*
 * Shop cell for the double-coins in-app purchase. Awake binds it to that item among the available
 * in-apps. OnEnable either hides buying once the item is owned or waits for the store price and
 * unlocks the button when the price arrives. A purchase hides the price and button, shows the
 * bought text and plays sounds.
 */
using UnityEngine;
using System;


public class GUIDoubleCoinsShopItem : GUIShopItem 
{
	[SerializeField] private GameObject boughtText;
	[SerializeField] private GameObject buyButtonNode;

	StoreKitShopItem skShopItem;


	public void InitShopInfo()
	{
		ShopItemInfo = DoubleCoinsShopItem.GetDoubleCoins();
	}

	private void Awake()
	{
		// Looks up the double-coins item among the available in-app items by its id. A miss leaves
		// shopItemInfo null, and the cast in OnEnable then yields null.
		shopItemInfo = SingletonMonoBehaviour<ShopManager>.Instance.AvailibleInApps.Find(x => x.ShopItemID.Equals(DoubleCoinsShopItem.DEFAULT_SHOP_ITEM_ID));

		if(!DoubleCoinsShopItem.IsBought)
		{
			syncSprite.gameObject.SetActive(true);
		}
	}

	protected override void OnEnable ()
	{
		base.OnEnable();

		skShopItem = (StoreKitShopItem)shopItemInfo;

		if(DoubleCoinsShopItem.IsBought)
		{
			price.gameObject.SetActive(false);
			buyButtonNode.SetActive(false);
		}else
		{
			buyButtonNode.SetActive(true);
			// The subscription is one-shot; the handler unsubscribes itself on the first price
			// change.
			skShopItem.OnPriceChanged += HandleOnPriceChanged;
			UpdatePrice();
		}

		UpdateDescription();
	}

	void HandleOnPriceChanged (StoreKitShopItem obj)
	{
		skShopItem.OnPriceChanged -= HandleOnPriceChanged;
		SkyNet.GetProductInfoAll();
		UpdatePrice();
	}

	public override void UpdateButtonState ()
	{
	}

	/// <summary>
	/// Asks for product info again and shows the price only once the shop manager returns one.
	/// While the price is null, the price display stays as it was and the buy button stays locked.
	/// </summary>
	protected override void UpdatePrice (bool useLargeIcon = false)
	{
		SkyNet.GetProductInfoAll();
		price.IsIconHidden = true;
		string priceValue = SingletonMonoBehaviour<ShopManager>.Instance.GetItemPrice(skShopItem);
		if(priceValue != null)
		{
			price.gameObject.SetActive(true);
			price.SetPrice(priceValue, false);
			UnLockBuy();
		}
	}

	private void UnLockBuy()
	{
		// Hides the sync indicator and stops its tween only when the item is available.
		// OnBuyButtonClicked checks that tween state.
		if(ShopItemInfo.Availible && syncSprite != null)
		{
			syncSprite.gameObject.SetActive(false);
			SyncTween.enabled = false;
		}
	}

	protected override void OnBuyButtonClicked (GameObject obj)
	{
		if(DoubleCoinsShopItem.IsBought) return;
		// Clicks are ignored while the sync tween still runs, meaning the price has not loaded
		// yet.
		if(SyncTween.enabled) return;

		// Subscribes just before the purchase starts, so HandleOnItemPurchased updates this cell.
		skShopItem.OnItemPurchased += HandleOnItemPurchased;

		base.OnBuyButtonClicked (obj);
	}

	public override void UpdateDescription ()
	{
		if(ShopItemInfo != null)
		{
			ShopItemInfo.ShopDescription = LocalisationManager.Instance.GetTextByKey("gui.shopitem.item.doublecoins.desc");
			base.UpdateDescription ();
		}
	}

	protected override void HandleOnItemPurchased (StoreKitShopItem item)
	{
		base.HandleOnItemPurchased (item);

		price.gameObject.SetActive(false);
		buyButtonNode.SetActive(false);
		boughtText.SetActive(true);

		SoundsManager.Play("BuyPowerUp");
		VoiceoverManager.Instance.Play("buy-upgrade", false);
	}

	/// <summary>
	/// Sets the visibility of the bought text, price and buy button from the ownership flag after
	/// the base show.
	/// </summary>
	public override void Show (Action<GUIControl> onFinished, bool immediately = true, float delay = 0, bool callInvokes = false)
	{
		base.Show (onFinished, immediately, delay, callInvokes);

		if(DoubleCoinsShopItem.IsBought)
		{
			price.gameObject.SetActive(false);
			boughtText.SetActive(true);
			buyButtonNode.SetActive(false);
		}else
		{
			price.gameObject.SetActive(true);
			boughtText.SetActive(false);
			buyButtonNode.SetActive(true);
		}
	}
	

}
