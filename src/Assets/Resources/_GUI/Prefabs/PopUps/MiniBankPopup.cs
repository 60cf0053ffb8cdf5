/*
 * Runs one store purchase of gems or coins, optionally paying for a pending ShopItem with them.
 * SetUpMiniBank binds a StoreKitShopItem to guiRepresentation, subscribes to its purchase,
 * price-change and failure events, and fills the header, icon and tip texts. Open then either
 * shows the panel and loops a voiceover while the player confirms, or keeps the panel out of view
 * and presses buy by itself after half a second, so the item must already be bound by then.
 * Success and failure both end in CloseButtonClicked, which unsubscribes and raises
 * OnMiniBankClose with whether a purchase completed.
 */
using System;
using System.Collections;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class MiniBankPopup : BaseUI
{
	private const int CELL_HEIGHT = 180;

	/// <summary>
	/// The key used to retrieve the current title. This will return the value of gui.minibank.header.gems.
	/// </summary>
	private const string NO_GEMS_KEY = "gui.minibank.header.gems";

	/// <summary>
	/// The key used to retrieve the current title. This will return the value of gui.minibank.header.coins.
	/// </summary>
	private const string NO_COINS_KEY = "gui.minibank.header.coins";

	/// <summary>
	/// The close button object.
	/// </summary>
	[SerializeField]
	private GameObject closeButton;

	/// <summary>
	/// The header text.
	/// </summary>
	[SerializeField]
	private Text headerText;

	/// <summary>
	/// The gui representation of the shop item.
	/// </summary>
	[SerializeField]
	private GUIShopItem guiRepresentation;

	[SerializeField]
	private Image currencyIcon;

	/// <summary>
	/// Raised at the end of every CloseButtonClicked; the argument is true only if
	/// PurchaseCompleted ran since the last Open.
	/// </summary>
	public static event Action<bool> OnMiniBankClose;

	/// <summary>
	/// The pending item the currency is bought for; it is bought and cleared on success, so TryBuy
	/// runs at most once per setup.
	/// </summary>
	private ShopItem shopItem;

	private bool isPurchaseCompleted;

	/// <summary>
	/// Buy button container, shown in Start and toggled by UnLockBuy.
	/// </summary>
	[SerializeField]
	private GameObject gBuy;
	[SerializeField]
	private UITweenRotation syncSprite;

	/// <summary>
	/// Raised with the purchased store item before the popup closes.
	/// </summary>
	public static event Action<StoreKitShopItem> PuchaseCompleteCallBack;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	public void Start()
	{
		// The close and cancel buttons share one handler, so both take the same
		// unsubscribe-and-notify path.
		UIEventListener.Get(this.closeButton).onClick += this.CloseButtonClicked;
		UIEventListener.Get(m_cancleButton).onClick += this.CloseButtonClicked;
		gBuy.SetActive(true);
	}

	[SerializeField]
	private Text m_purchaseTips;

	[SerializeField]
	private Text m_purchaseTipsEx;

	[SerializeField]
	private GameObject m_cancleButton;

	[SerializeField]
	private GameObject m_mainPanel;

	[SerializeField]
	private Image m_background;

	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);

		if(null != m_mainPanel)
		{
			// Without SecondConfirmation the panel is moved 10000 units along x rather than
			// deactivated, so the popup stays active but unseen while AutoPay buys.
			m_mainPanel.transform.localPosition = OnLineSetting.instance.SecondConfirmation ? Vector3.zero : new Vector3(10000f, 0f, 0f);
		}

		if(null != m_background)
		{
			Color color = m_background.color;
			// 0.4 alpha dims the screen behind the dialog; 0 keeps the silent auto-pay mode
			// invisible.
			color.a = OnLineSetting.instance.SecondConfirmation ? 0.4f : 0f;
			m_background.color = color;
		}

		if (OnLineSetting.instance.SecondConfirmation)
			StartCoroutine("PlayVoiceoverCoroutine");
		else
			StartCoroutine("AutoPay");

		// Cleared on every open so OnMiniBankClose reports only this session's purchase.
		this.isPurchaseCompleted = false;
	}

	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		// The base close runs only when this popup or a save-me screen is current;
		// CloseButtonClicked still unsubscribes and raises OnMiniBankClose either way.
		if (UIManager.Instance.CurrentScreen.ID == UIScreens.MiniBankPopup || Profile.Instance.IsSaveMeUI(UIManager.Instance.CurrentScreen.ID))
		{
			base.CloseAndNoOpenPreWind(isSetCurrent);
			StopCoroutine("PlayVoiceoverCoroutine");
		}
	}

	/// <summary>
	/// Sets up the mini bank.
	/// </summary>
	/// <param name="withItem">With item.</param>
	/// <param name="item">Item.</param>
	public void SetUpMiniBank(StoreKitShopItem withItem, ShopItem item)
	{
		// Buying starts locked and is unlocked below or later by HandleOnPriceChanged.
		this.UnLockBuy(false);
		this.CanBuy = false;
		shopItem = item;
		// Decided by runtime type: anything that is not a GemShopItem gets the coin header, icon
		// and tip wording.
		bool isGems = withItem is GemShopItem;
		this.headerText.text = LocalisationManager.Instance.GetTextByKey(isGems ? NO_GEMS_KEY : NO_COINS_KEY);
		this.currencyIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, isGems ? "gems_store" : "coins_store");
		// Handlers are added on each call; the purchase and failure handlers are removed in
		// CloseButtonClicked, and the price handler removes itself.
		withItem.OnItemPurchased += PurchaseCompleted;
		withItem.OnPriceChanged += this.HandleOnPriceChanged;
		withItem.OnItemPurchaseFailed += PurchaseFailed;
		this.guiRepresentation.ShopItemInfo = withItem;
		if (null != shopItem)
		{
			shopItem.Availible = true;
		}

		// Unlocks at once unless this is a gems UI whose price is not yet known; that case waits
		// for the price-change event.
		if (withItem.IsGemsUI == false || this.guiRepresentation.GetPrice == true)
		{
			this.UnLockBuy();
		}
		SkyNet.GetProductInfoAll();

		if(m_purchaseTips)
		{
			// The price comes from ShopManager by item id, e.g. a price of 6 and title "Gem Pack"
			// give "Spend 6 to buy Gem Pack?".
			m_purchaseTips.text = string.Format("Spend {0} to buy {1}?", ShopManager.Instance.GetItemPrice(withItem.ShopItemID), LocalisationManager.Instance.GetTextByKey(withItem.ShopTitle));
		}

		if(null != m_purchaseTipsEx)
		{
			// No space separates quantity and word: quantity 100 of gems gives "... include
			// 100Gem".
			m_purchaseTipsEx.text = string.Format("{0} include {1}{2}", LocalisationManager.Instance.GetTextByKey(withItem.ShopTitle), withItem.Quantity, isGems ? "Gem" : "Coin");
		}
	}

	/// <summary>
	/// One-shot handler: detaches itself, refreshes the shown price, then unlocks buying.
	/// </summary>
	private void HandleOnPriceChanged(StoreKitShopItem obj)
	{
		(this.guiRepresentation.ShopItemInfo as StoreKitShopItem).OnPriceChanged -= this.HandleOnPriceChanged;
		this.guiRepresentation.UpdatePrice2();
		this.UnLockBuy(true);
	}

	/// <summary>
	/// True shows the buy button and enables its UIButton; the sync tween runs only while locked.
	/// </summary>
	private void UnLockBuy(bool unLock = true)
	{
		this.gBuy.SetActive(unLock);
		syncSprite.enabled = !unLock;
		syncSprite.gameObject.SetActive(false);
		this.CanBuy = unLock;
	}

	/// <summary>
	/// Write-only; does nothing when the representation, its buy button or its UIButton is missing.
	/// </summary>
	public bool CanBuy
	{
		set
		{
			if (this.guiRepresentation != null && this.guiRepresentation.BuyButton != null)
			{
				UIButton btn = this.guiRepresentation.BuyButton.GetComponent<UIButton>();
				if (btn != null)
				{
					btn.enabled = value;
				}
			}
		}
	}

	/// <summary>
	/// Listener for the Item Purchase call back.
	/// </summary>
	/// <param name="obj">The item representing the purchased item.</param>
	private void PurchaseCompleted(StoreKitShopItem obj)
	{
		if (shopItem != null)
		{
			shopItem.TryBuy();
			shopItem = null;
		}
		if (PuchaseCompleteCallBack != null)
		{
			PuchaseCompleteCallBack(obj);
		}

		// Cleared here and again in CloseButtonClicked, so every close path leaves the flag false.
		Profile.Instance.CurrencyChangeEventDelayed = false ;
		isPurchaseCompleted = true;
		// Closing through the shared path removes the handlers and raises OnMiniBankClose(true).
		CloseButtonClicked(null);
	}

	private void PurchaseFailed(StoreKitShopItem obj)
	{
		// Failure closes with isPurchaseCompleted still false, so listeners get false.
		CloseButtonClicked(null);
	}

	/// <summary>
	/// The close button is clicked.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void CloseButtonClicked(GameObject obj = null)
	{
		this.CloseAndNoOpenPreWind();
		if (this.guiRepresentation != null && this.guiRepresentation.ShopItemInfo != null)
		{
			(this.guiRepresentation.ShopItemInfo as StoreKitShopItem).OnItemPurchased -= PurchaseCompleted;
			(this.guiRepresentation.ShopItemInfo as StoreKitShopItem).OnItemPurchaseFailed -= PurchaseFailed;
		}

		Profile.Instance.CurrencyChangeEventDelayed = false ;
		if (OnMiniBankClose != null)
		{
			OnMiniBankClose(this.isPurchaseCompleted);
		}
	}

	IEnumerator PlayVoiceoverCoroutine()
	{
		// The key is chosen once when the coroutine starts.
		string voiceoverKey = SingletonMonoBehaviour<Actor>.Instance.isFullCollided ? "revive-open" : "mini-bank-screen-open";
		
		float delay = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(voiceoverKey);

		// Replays every delay seconds until the popup leaves the active hierarchy or
		// CloseAndNoOpenPreWind stops it.
		while (gameObject.activeInHierarchy)
		{
			VoiceoverManager.Instance.Play(voiceoverKey, false);
			yield return new WaitForSeconds(delay);
		}
	}

	public override void UpdateUI()
	{ }

	IEnumerator AutoPay()
	{
		// Gives SetUpMiniBank half a second to bind the item before the automatic buy.
		yield return new WaitForSeconds(0.5f);
		if(null != guiRepresentation) guiRepresentation.onBuy();
	}
}
