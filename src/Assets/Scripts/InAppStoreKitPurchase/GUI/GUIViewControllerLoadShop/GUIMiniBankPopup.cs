/*
 * Offers a single store purchase when the player lacks gems or coins, then buys a pending ShopItem
 * once that purchase succeeds. SetUpMiniBank picks the header and currency icon, subscribes to the
 * store item's purchase event and sizes its representation. The purchase handler closes the popup.
 * Closing detaches the handler and raises OnMiniBankClose with whether a purchase finished.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUIMiniBankPopup : GUIPopup
{
	private const int CELL_HEIGHT = 180;

	private const string NO_GEMS_KEY = "gui.minibank.header.gems";
	
	private const string NO_COINS_KEY = "gui.minibank.header.coins";

	[SerializeField]
	private tk2dTextMesh headerText;
	
	[SerializeField]
	private GUIShopItem guiRepresentation;
	
	[SerializeField]
	private GUILayoutCell panelCell;

	[SerializeField]
	private tk2dSprite currencyIcon;

	private ShopItem shopItem;

	private bool isPurchaseCompleted;
	
	public static event Action<bool> OnMiniBankClose;

	public override void Show(Action<GUIControl> onFinished, bool immediately=false, float delay = 0.0f, bool callInvokes = true)
	{
		base.Show(onFinished, immediately, delay, callInvokes);

		StartCoroutine("PlayVoiceoverCoroutine");

		isPurchaseCompleted = false;
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately=false, float delay = 0.0f, bool callInvokes = true)
	{
		StopCoroutine("PlayVoiceoverCoroutine");
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

	public void SetUpMiniBank(StoreKitShopItem withItem, ShopItem item)
	{
		this.shopItem = item;

		bool isGems = withItem is GemShopItem;
		this.headerText.text = isGems ? NO_GEMS_KEY : NO_COINS_KEY;
		this.currencyIcon.SetSprite(isGems ? "gems_store" : "coins_store");

		// Subscribed at setup rather than on click; CloseButtonClicked removes it again through
		// guiRepresentation.ShopItemInfo.
		withItem.OnItemPurchased += this.PurchaseCompleted;
		guiRepresentation.ShopItemInfo = withItem;

		// The item spans the panel width at 180 pixels high, or 360 on retina. Its left edge sits
		// at minus half the panel width (-300 for a 600-wide panel), with z at -10.
		guiRepresentation.Layouter.OccupiedPixels = new Rect(0, 0, panelCell.SizeValue, CELL_HEIGHT * (tk2dSystem.IsRetina ? 2 : 1));
		guiRepresentation.transform.localPosition = new Vector3(-panelCell.SizeValue * 0.5f, 0f, -10f);
	}

	private void PurchaseCompleted(StoreKitShopItem obj)
	{
		if (this.shopItem != null)
		{
			this.shopItem.TryBuy ();
			this.shopItem = null;
		}

		// Cleared whether or not a pending ShopItem existed.
		Profile.Instance.CurrencyChangeEventDelayed = false;

		isPurchaseCompleted = true;
		this.CloseButtonClicked();
	}

	protected override void CloseButtonClicked()
	{
		if (guiRepresentation != null && guiRepresentation.ShopItemInfo != null)
		{
			((StoreKitShopItem)guiRepresentation.ShopItemInfo).OnItemPurchased -= this.PurchaseCompleted;
		}
		
		if (OnMiniBankClose != null)
		{
			OnMiniBankClose(isPurchaseCompleted);
		}
		
		
		base.CloseButtonClicked();
	}

	private IEnumerator PlayVoiceoverCoroutine()
	{
		string voiceoverKey = SingletonMonoBehaviour<Actor>.Instance.isFullCollided ? "revive-open" : "mini-bank-screen-open";
		float delay = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(voiceoverKey);
		// Replays the voiceover every delay seconds while the popup is active; Hide stops it by
		// name.
		while (gameObject.activeInHierarchy)
		{
			VoiceoverManager.Instance.Play(voiceoverKey, false);
			yield return new WaitForSeconds(delay);
		}
	}
}
