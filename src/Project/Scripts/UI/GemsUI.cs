/*
 * Gems shop screen: fills its GUIShopItem slots from ShopManager.GemsPurchases once, and requests
 * product info when its UI is updated.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemsUI : BaseUI
{
    bool isSetShopInfo = false;

    [SerializeField]
    private GUIShopItem[] shopItemS;

    /// <summary>
    /// Runs once per instance. Slots past the number of purchases are hidden; for example, 6 slots
    /// and 4 purchases leave slots 4 and 5 hidden. Purchases beyond the slot count get no slot.
    /// </summary>
    void Start()
    {
        if (!isSetShopInfo)
        {
            isSetShopInfo = true;

            List<StoreKitShopItem> gemsPurchases = ShopManager.Instance.GemsPurchases;
            int shopItemSPurchasesCount = gemsPurchases.Count;

            for (int i = 0; i < shopItemS.Length; i++)
            {
                if (i < shopItemSPurchasesCount)
                {
                    shopItemS[i].gameObject.SetActive(true);
                    shopItemS[i].ShopItemInfo = gemsPurchases[i];
                }
                else
                {
                    shopItemS[i].gameObject.SetActive(false);
                }
            }

        }

    }

    void ClosePopup(GameObject obj)
    {
        UIManager.Instance.GetPreWindow().Open(true);
    }

    public override void Open(bool isClosePreScreen = false)
    {
        // Sets the navigation bar index before the base class opens the screen.
        UIManager.Instance.navigationBar.FunctionIndex2 = 2;
        base.Open(isClosePreScreen);
    }

    public override void UpdateUI()
    {
        // Requests product info, and falls back to locally stored info while
        // ShopManager.GetProductInfo is false.
        SkyNet.GetProductInfoAll();
        if (!ShopManager.GetProductInfo)
        {
            ShopManager.Instance.CallBackProductInfoFromLocal();
        }
    }
}
