/*
 * Drives a shop-style screen. On its first Start it copies the shop manager's purchase items into
 * the serialized item widgets. Open refreshes the gift widgets, subscribes to the IAP manager's
 * update event and then requests the product list. Close removes that subscription, so IAP updates
 * refresh the gifts only while the screen is open.
 */
using UnityEngine;

using System.Collections.Generic;
using Match3;
using DB;
using I2.Loc;

public class BonusesUI : BaseUI
{
	bool isSetShopInfo=false;
	[SerializeField]
	private GUIShopItem [] shopItemS = null;
	[SerializeField]
	private ShopGiftItem [] m_shopGiftItems;

	void Start(){
		if (!isSetShopInfo) {
			isSetShopInfo=true;
			List<ShopItem> list = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;

			// Items are paired by index, so the purchase list must have at least as many entries
			// as shopItemS.
			for (int i = 0; i < shopItemS.Length; i ++) {
				shopItemS [i].ShopItemInfo = list [i];
			}

		}


	}
	private void ClosePopup(GameObject obj)
	{
		UIManager.Instance.GetPreWindow().Open(true);
	}
	

	public override void UpdateUI()
	{
        SkyNet.GetProductInfoAll();
        if (!ShopManager.GetProductInfo)
        {
            SingletonMonoBehaviour<ShopManager>.Instance.CallBackProductInfoFromLocal();
        }
  		
	}

	public override void Open (bool isClosePreScreen = false)
	{
		base.Open (isClosePreScreen);
		RefreshGiftItems ();
		// Open and Close must stay paired, or the handler is added again on the next Open.
		IAPManager.instance.onUpdateUI += OnUpdateUI;
		IAPManager.instance.RequestProductList ();

	}

	void OnUpdateUI(){
		RefreshGiftItems ();

	}

	public override void Close ()
	{
		base.Close ();
		IAPManager.instance.onUpdateUI -= OnUpdateUI;
	}

	public void RefreshGiftItems ()
	{
		foreach (ShopGiftItem item in m_shopGiftItems) {
			if (null != item) {
				item.RefreshUI ();
			}
		}
	}
}
