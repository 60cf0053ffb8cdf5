using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store's coins page (StoreUI's coins button): a row from the template for each coins pack of the ShopManager.
/// </summary>
public class CoinsUI_new : BaseUI
{
    [SerializeField]
    private GameObject shopItemPrefab;
    [SerializeField]
    private Transform content;
    private List<GUIShopItem> guiShopItems = new List<GUIShopItem>();

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        if (guiShopItems.Count == 0)
        {
            foreach (StoreKitShopItem item in SingletonMonoBehaviour<ShopManager>.Instance.CoinsPurchases)
            {
                GameObject row = Instantiate<GameObject>(shopItemPrefab);
                row.SetActive(true);
                row.transform.SetParent(content);
                GUIShopItem component = row.GetComponent<GUIShopItem>();
                component.ShopItemInfo = item;
                component.adIcon.SetActive(false);
                guiShopItems.Add(component);
            }
        }
    }

    public override void UpdateUI()
    {
        SkyNet.GetProductInfoAll();

        if (!ShopManager.GetProductInfo)
            SingletonMonoBehaviour<ShopManager>.Instance.CallBackProductInfoFromLocal();
    }
}
