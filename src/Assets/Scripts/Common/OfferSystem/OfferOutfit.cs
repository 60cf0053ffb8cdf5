/*
 * Offer tied to one gun that acts as a trial (OutfitTest), a sale (OutfitBuy) or a super sale
 * (OutfitSupperBuy), depending on OfferType. It is valid only while that gun exists and is not
 * bought, and it fills the gun's localized name into offer texts. The gun's sale state is switched
 * to SimpleSale in PrepareBeforePropose and back to NoneSale in Reset. ChooseOffer either lends
 * the gun and replays, or selects it and opens the buy popup. Resetting an outfit buy offer stamps
 * a start date under a per-gun key built by SuperOfferStringByGunId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OfferOutfit : Offer 
{
	public static string SUPER_OFFER_GUN_ID_PREFIX = "super.offer.gun.id.prefix";
	private const string ACTION_NAME_TRY = "ui.result.screen.offer.try.outfit";
	private const string ACTION_NAME_BUY_SALE = "ui.result.screen.offer.buy.sale.outfit";
	private const string ACTION_NAME_BUY_SUPER_SALE = "ui.result.screen.offer.buy.super.sale.outfit";
	private const string OFFER_GUN_ID_ACTION_KEY = "offer.gun.id";

	private const string HERO_NAME_DEFAULT_STRING = "hero";
	private const string GUN_NAME_TAG = "%hero_name%";

	[SerializeField]
	private GunID offeredGunId = GunID.Chicken; 

	/// <summary>
	/// Adds the gun check to the base rules: the gun must be found and not yet bought.
	/// </summary>
	public override bool IsValid {
		get {
			return 
			base.IsValid &&
			IsOfferedGunEnabled;
		}
	}

	public override string OfferIcon {
		get {
			string _offerIconName = base.OfferIcon;
			// Only outfit buy offers swap in the gun's own icon from a sibling OutfitOfferInfo,
			// and an empty name keeps the base icon.
			if (OfferType == OfferType.OutfitBuy && OutfitIconInfo != null) {
				string _gunIconName = OutfitIconInfo.OfferedGunIconName(OfferedGunId);
				if (_gunIconName != string.Empty) {
					_offerIconName = _gunIconName;
				}
			}
			return _offerIconName;
		}
	}

	public GunID OfferedGunId {
		get {
			// For OutfitBuy, a non-empty stored gun name overrides the serialized gun; Enum.Parse
			// throws if that text is not a GunID member name.
			if (this.OfferType == OfferType.OutfitBuy && CustomPlayerPrefs.GetString(OfferManager.LAST_OFFERED_GUN_ID) != string.Empty) {
				return (GunID)Enum.Parse(typeof(GunID), CustomPlayerPrefs.GetString(OfferManager.LAST_OFFERED_GUN_ID));
			}
			return offeredGunId;
		} private set {offeredGunId = value;}
	}

	protected override string OfferTextProposal {
		get {
			// Every %hero_name% tag is replaced by the gun's localized name.
			return base.OfferTextProposal.Replace(GUN_NAME_TAG, OfferedGunName);
		}
	}

	protected override string OfferTextWin {
		get {
			return base.OfferTextWin.Replace(GUN_NAME_TAG, OfferedGunName);
		}
	}

	protected override string OfferTextParserKey {
		get {
			// Buy offers share the base key. Other types build a per-gun key from the type and gun
			// names, so OutfitTest with Chicken gives OutfitTestChicken.
			if (this.OfferType == OfferType.OutfitBuy) {
				return base.OfferTextParserKey;
			}
			return this.OfferType.ToString() + OfferedGunId.ToString();
		}
	}

	private string OfferedGunName {
		get {
			var shootingGun = SingletonMonoBehaviour<GunViewController>.Instance.GetShootingGunByID(OfferedGunId);
			// Falls back to the literal hero when the gun is not found; a found gun's name is used
			// as a localization key.
			return (shootingGun != null) ? LocalisationManager.Instance.GetTextByKey(shootingGun.GunName) : HERO_NAME_DEFAULT_STRING;
		}
	}

	private bool IsOfferedGunEnabled {
		get {
			var shootingGun = SingletonMonoBehaviour<GunViewController>.Instance.GetShootingGunByID(OfferedGunId);
			return (shootingGun != null && !shootingGun.IsBought);
		}
	}

	private OutfitOfferInfo OutfitIconInfo {
		get {
			return GetComponent<OutfitOfferInfo>();
		}
	}

	private string EventManagerActionName {
		get {
			string actionName = string.Empty;
			// Unsupported types log an error and yield an empty string.
			switch (OfferType) {
				case OfferType.OutfitTest:
					actionName = ACTION_NAME_TRY;
					break;
				case OfferType.OutfitBuy:
					actionName = ACTION_NAME_BUY_SALE;
					break;
				case OfferType.OutfitSupperBuy:
					actionName = ACTION_NAME_BUY_SUPER_SALE;
					break;
				default:
					CustomDebug.LogError("Your offer type is not supported");
					break;
			}
			return actionName;
		}
	}

	public override void Reset () {
		var gun = SingletonMonoBehaviour<GunViewController>.Instance.GetShootingGunByID(OfferedGunId);
		// Undoes what PrepareBeforePropose set: both buy types put the gun back to NoneSale, and
		// an outfit buy also records the super offer start. base.Reset runs for every type, even
		// after an unsupported-type error.
		switch (OfferType) {
			case OfferType.OutfitTest:
			break;
			case OfferType.OutfitBuy:
				gun.SaleState = GunSaleState.NoneSale;
				ActivateSupperOfferWithId(OfferedGunId);
			break;
			case OfferType.OutfitSupperBuy:
				gun.SaleState = GunSaleState.NoneSale;
			break;
			default:
				CustomDebug.LogError("Your offer type is not supported");
			break;
		}
		base.Reset();
	}

	public override void PrepareBeforePropose() {
		var gun = SingletonMonoBehaviour<GunViewController>.Instance.GetShootingGunByID(OfferedGunId);
		// Puts the gun on SimpleSale for both buy types; a trial changes nothing here, and the
		// base version is not called.
		switch (OfferType) {
			case OfferType.OutfitTest:
			break;
			case OfferType.OutfitBuy:
				gun.SaleState = GunSaleState.SimpleSale;
			break;
			case OfferType.OutfitSupperBuy:
				gun.SaleState = GunSaleState.SimpleSale;
			break;
			default:
				CustomDebug.LogError("Your offer type is not supported");
			break;
		}
	}

	public override void ChooseOffer() {
		Dictionary<string, string> actions;
		if (EventManagerActionName != string.Empty) {
			actions = new Dictionary<string, string>() {
					{OFFER_GUN_ID_ACTION_KEY, OfferedGunId.ToString()}
				};
		}
		
		// A trial logs the choice and equips the gun as offered, passing true. It then saves the
		// gun id as an int and replays through a TapToReplayControl on the same object if one
		// exists. Buy types select and equip the gun, mark the offer won, re-apply SimpleSale,
		// open the buy popup and then log.
		switch (OfferType) {
			case OfferType.OutfitTest:
				if (UIManager.Instance.CurrentScreen != null) {
					DlogManager.DlogButtonOnClick(string.Format("{0}.{1}-{2}", UIManager.Instance.CurrentScreen.ID, DlogManager.CHOOSE_OFFER, OfferType));
				}

				SingletonMonoBehaviour<GunViewController>.Instance.ApplayOfferedWeapon(true, OfferedGunId);
				CustomPlayerPrefs.SetInt("OfferedGunId", (int)OfferedGunId, true);

				var replayCtrl = base.gameObject.GetComponent<TapToReplayControl>();
				if (replayCtrl != null) {
					replayCtrl.ReplayFromOffer();
				}
				
				CurrentState = OfferState.Win;
			break;
			case OfferType.OutfitBuy:
			case OfferType.OutfitSupperBuy:
				SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(OfferedGunId);
				SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = OfferedGunId;

				CurrentState = OfferState.Win;
				// Runs after the Win state is set, leaving the gun on SimpleSale as the buy popup
				// opens.
				PrepareBeforePropose();

				UIManager.Get(UIScreens.BuyHeroPopup).Open(false);
				if (UIManager.Instance.CurrentScreen != null) {
					DlogManager.DlogButtonOnClick(string.Format("{0}.{1}-{2}", UIManager.Instance.CurrentScreen.ID, DlogManager.CHOOSE_OFFER, OfferType));
				}
			break;
			default:
				CustomDebug.LogError("Your offer type is not supported");
			break;
		}
	}
	
    /// <summary>
    /// Per-gun preference key made of the prefix followed by the gun's enum name.
    /// </summary>
    public static string SuperOfferStringByGunId(GunID gunID) {
    	return SUPER_OFFER_GUN_ID_PREFIX + gunID.ToString();
    }

	protected override void SetProposalState(){
		// Only a trial acts on entering the proposal state, calling ApplayOfferedWeapon with false
		// where ChooseOffer passes true.
		switch (OfferType) {
			case OfferType.OutfitTest:
				SingletonMonoBehaviour<GunViewController>.Instance.ApplayOfferedWeapon(false, OfferedGunId);
			break;
			case OfferType.OutfitBuy:
			case OfferType.OutfitSupperBuy:
			break;
			default:
				CustomDebug.LogError("Your offer type is not supported");
			break;
		}
	}

	private void OutfitPurchaseFailed(StoreKitShopItem skItem)
	{
		if (skItem != null)
		{
			skItem.OnItemPurchased -= OutfitPurchaseFailed;
		}
	}
	private void OutfitPurchased(StoreKitShopItem skItem)
	{
		if (skItem != null)
		{
			// Detaches itself before acting, so a later purchase event does not repeat it, then
			// selects the gun and marks the offer won.
			skItem.OnItemPurchased -= OutfitPurchased;
		}
		SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(OfferedGunId);
		SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = OfferedGunId;

		CurrentState = OfferState.Win;
	}

	private void ActivateSupperOfferWithId(GunID gunId) {
		ShootingGun gun = SingletonMonoBehaviour<GunViewController>.Instance.GetShootingGunByID(gunId);
		// The date is written only if the gun is unbought and no date is stored yet, so repeated
		// resets never move the first start date.
		if (!gun.IsBought && CustomPlayerPrefs.GetString(SuperOfferStringByGunId(gunId)) == string.Empty) {
			CustomPlayerPrefs.SetString(SuperOfferStringByGunId(gunId), DateTime.Now.ToString(), true);
		}
	}
}
