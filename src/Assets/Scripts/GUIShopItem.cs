using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIShopItem : GUIControl
{
	[SerializeField] protected ShopItem shopItemInfo;
	[SerializeField] public PriceWithIcon price;
	[SerializeField] protected Image icon;
	[SerializeField] protected Text description;
	[SerializeField] protected Image syncSprite;
	[SerializeField] protected UITweenRotation syncTween;
	[SerializeField] protected GameObject buyButton;
	[SerializeField] protected GameObject discountNode;
	[SerializeField] private GUILayouter layouter;
	public GameObject adIcon;

	public event Action OnItemBought;

	public ShopItem ShopItemInfo
	{
		get { return shopItemInfo; }
		set
		{
			shopItemInfo = value;
			UpdateShopInfoData();
		}
	}

	public GameObject BuyButton { get { return buyButton; } }

	public GUILayouter Layouter { get { return layouter; } }

	public bool IsFeautured { get; set; }

	/// <summary>
	/// Whether the store's price of the item is known
	/// </summary>
	public bool GetPrice { get; private set; }

	protected UITweenRotation SyncTween { get { return syncTween; } }

	protected virtual void OnEnable()
	{
		buyButton.GetComponent<Button>().onClick.AddListener(onBuy);
	}

	protected virtual void OnDisable()
	{
		buyButton.GetComponent<Button>().onClick.RemoveListener(onBuy);
	}

	public void onBuy()
	{
		OnBuyButtonClicked(buyButton);
	}

	public void UpdateData()
	{
		UpdateShopInfoData();
	}

	public void UpdateDiscount()
	{
		CheckDiscount();
	}

	public void UpdatePrice2()
	{
		UpdatePrice();
	}

	public virtual void UpdateButtonState()
	{
		buyButton.SetActive(shopItemInfo.CanBuy);
	}

	public virtual void UpdateDescription()
	{
		if (description != null)
		{
			description.text = shopItemInfo.ShopDescription;
		}
	}

	protected virtual void UpdateShopInfoData()
	{
		if (shopItemInfo == null)
		{
			return;
		}
		shopItemInfo.GUIItem = this;
		UpdatePrice();
		UpdateDescription();
		UpdateButtonState();
		CheckDiscount();
	}

	protected virtual void UpdatePrice(bool useLargeIcon = false)
	{
		StoreKitShopItem storeKitItem = shopItemInfo as StoreKitShopItem;
		if (storeKitItem != null)
		{
			string storePrice = SingletonMonoBehaviour<ShopManager>.Instance.GetItemPrice(storeKitItem);
			GetPrice = storePrice != null;
			price.IsIconHidden = true;
			price.SetPrice(storePrice ?? string.Empty, false);
		}
		else
		{
			SetItemPrice();
		}
	}

	protected virtual void SetItemPrice()
	{
		price.SetPrice(shopItemInfo.Price.ToString());
	}

	protected void CheckDiscount()
	{
		if (discountNode != null)
		{
			discountNode.SetActive(shopItemInfo.Discount > 0);
		}
	}

	protected virtual void OnBuyButtonClicked(GameObject obj)
	{
		shopItemInfo.OnShopItemPurchased -= HandleOnShopItemPurchased;
		shopItemInfo.OnShopItemPurchased += HandleOnShopItemPurchased;
		StoreKitShopItem storeKitItem = shopItemInfo as StoreKitShopItem;
		UpgradableShopItem upgradableItem = shopItemInfo as UpgradableShopItem;
		if (storeKitItem != null)
		{
			storeKitItem.OnItemPurchased -= HandleOnItemPurchased;
			storeKitItem.OnItemPurchased += HandleOnItemPurchased;
			storeKitItem.OnItemPurchaseFailed -= HandleOnItemPurchaseFailed;
			storeKitItem.OnItemPurchaseFailed += HandleOnItemPurchaseFailed;
		}
		if (upgradableItem != null)
		{
			upgradableItem.OnUpgradableItemPurchased -= HandleOnUpgradePurchased;
			upgradableItem.OnUpgradableItemPurchased += HandleOnUpgradePurchased;
		}

		shopItemInfo.TryBuy();
	}

	private void HandleOnShopItemPurchased(ShopItem item)
	{
		item.OnShopItemPurchased -= HandleOnShopItemPurchased;
		if (OnItemBought != null)
		{
			OnItemBought();
		}
	}

	protected virtual void HandleOnItemPurchased(StoreKitShopItem item)
	{
		item.OnItemPurchased -= HandleOnItemPurchased;
		item.OnItemPurchaseFailed -= HandleOnItemPurchaseFailed;
		UpdateShopInfoData();
	}

	protected void HandleOnItemPurchaseFailed(StoreKitShopItem item)
	{
		item.OnItemPurchased -= HandleOnItemPurchased;
		item.OnItemPurchaseFailed -= HandleOnItemPurchaseFailed;
	}

	protected virtual void HandleOnUpgradePurchased(ShopItem item)
	{
		UpdateShopInfoData();
	}
}
