/*
 * Offers two store purchases side by side when the player lacks gems or coins. After either one
 * completes, it also buys a pending ShopItem if one was given. SetUpMiniBank fills both offers and
 * applies badge, bounce and colour settings read from remote store data. Show starts a repeating
 * voiceover and clears the purchase flag. A buy click subscribes to the chosen store item and
 * starts its purchase. Completion buys the pending item, marks the purchase and closes, and
 * closing raises OnMiniBankClose with whether a purchase happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIMiniBankDoublePopup : GUIPopup
{
	private const string NO_GEMS_KEY = "gui.minibank.double.header.gems";
	
	private const string NO_COINS_KEY = "gui.minibank.double.header.coins";
	
	private const string MINI_BANK_BADGE = "mini.bank.double.badge";
	private const string MINI_BANK_DOUBLE_BOUNCE = "mini.bank.double.bounce";
	private const string MINI_BANK_DOUBLE_COLORS = "mini.bank.double.colors";
	
	[SerializeField]
	private tk2dTextMesh headerText;
	
	[SerializeField]
	private MiniBankShopItemInfo leftItem;

	[SerializeField]
	private MiniBankShopItemInfo rightItem;

	[SerializeField]
	private tk2dUIItem leftBuyButton;

	[SerializeField]
	private tk2dUIItem rightBuyButton;

	[SerializeField]
	private GUILayoutCell rightItemCell;

	[SerializeField]
	private GUILayoutCell centerSpaceCell;

	[SerializeField]
	private GUILayouter layouter;

	private ShopItem shopItem;

	private StoreKitShopItem storeKitItem;
	
	private bool isPurchaseCompleted;
	
	public static event Action<bool> OnMiniBankClose;
	
	protected override void OnEnable()
	{
		leftBuyButton.OnClickUIItem += BuyButtonClicked;
		rightBuyButton.OnClickUIItem += BuyButtonClicked;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		leftBuyButton.OnClickUIItem -= BuyButtonClicked;
		rightBuyButton.OnClickUIItem -= BuyButtonClicked;
		base.OnDisable();
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately=false, float delay = 0.0f, bool callInvokes = true)
	{
		base.Show(onFinished, immediately, delay, callInvokes);

		leftItem.ConfigurateButton(true);
		rightItem.ConfigurateButton(true);

		// Started by name so that Hide can stop it with the same string.
		StartCoroutine("PlayVoiceoverCoroutine");

		isPurchaseCompleted = false;
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately=false, float delay = 0.0f, bool callInvokes = true)
	{
		StopCoroutine("PlayVoiceoverCoroutine");
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

	public void SetUpMiniBank(List<StoreKitShopItem> withItems, ShopItem item)
	{
		shopItem = item;

		// Expects at least two items; the first item's type decides between the gem and coin
		// header keys.
		bool isGems = withItems[0] is GemShopItem;
		headerText.text = isGems ? NO_GEMS_KEY : NO_COINS_KEY;

		// Each list holds one entry per side, left first. A value of 1 turns the badge or bounce
		// on, so by default only the left offer gets them.
		List<int> badges = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_BADGE, new List<int>(){ 1, 0 });
		List<int> animations = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_DOUBLE_BOUNCE, new List<int>(){ 1, 0 });

		Color leftColor = leftItem.Button.image.color;
		Color rightColor = rightItem.Button.image.color;
		// The default colours are the buttons' current colours written as "r,g,b" strings, so the
		// defaults match the colours already set.
		List<string> colors = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_DOUBLE_COLORS, new List<string>() { leftColor.r + "," + leftColor.g + "," + leftColor.b, rightColor.r + "," + rightColor.g + "," + rightColor.b }); 

		// The flag compares the two quantities. With 100 on the left and 550 on the right, the
		// left gets true and the right gets false; equal quantities give false to both.
		rightItem.UpdateForShopItem(withItems[1], withItems[0].Quantity > withItems[1].Quantity);
		leftItem.UpdateForShopItem(withItems[0], withItems[0].Quantity < withItems[1].Quantity);

		leftItem.CheckSwrveAdditionalParams(badges[0] == 1, animations[0] == 1, colors[0]);
		rightItem.CheckSwrveAdditionalParams(badges[1] == 1, animations[1] == 1, colors[1]);

		centerSpaceCell.SizeValue = GUILayouter.DEFAULT_OFFSET;
		// Restores the right cell and the centre gap before the layout is recalculated.
		rightItemCell.SizeValue = 1;
		rightItemCell.gameObject.SetActive(true);

		layouter.UpdateLayout();
	}

	protected override void CloseButtonClicked()
	{
		if (OnMiniBankClose != null)
		{
			OnMiniBankClose(isPurchaseCompleted);
		}
		
		if (storeKitItem != null)
		{
			storeKitItem.OnItemPurchased -= PuchaseComplete;
		}
		
		base.CloseButtonClicked();
	}

	private void BuyButtonClicked(tk2dUIItem obj)
	{
		// Clicks after a completed purchase are ignored.
		if (!isPurchaseCompleted)
		{
			MiniBankShopItemInfo item = obj == leftBuyButton ? leftItem : rightItem;
			storeKitItem = item.connectedShopItem;
			// The handler stays attached until the popup closes, when CloseButtonClicked detaches
			// it from the last clicked item.
			storeKitItem.OnItemPurchased += PuchaseComplete;
			storeKitItem.TryBuy();
		}
	}

	private void PuchaseComplete(StoreKitShopItem obj)
	{
		if (shopItem != null)
		{
			// The pending ShopItem is bought, then cleared, so a later completion does not buy it
			// again.
			shopItem.TryBuy ();
			shopItem = null;
		}
		isPurchaseCompleted = true;
		this.CloseButtonClicked();
	}

	private IEnumerator PlayVoiceoverCoroutine()
	{
		string voiceoverKey = SingletonMonoBehaviour<Actor>.Instance.isFullCollided ? "revive-open" : "mini-bank-screen-open";
		float delay = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(voiceoverKey);
		// Replays the voiceover every delay seconds for as long as the popup object is active in
		// the hierarchy.
		while (gameObject.activeInHierarchy)
		{
			VoiceoverManager.Instance.Play(voiceoverKey, false);
			yield return new WaitForSeconds(delay);
		}
	}
}
