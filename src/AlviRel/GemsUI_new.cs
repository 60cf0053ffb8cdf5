using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GemsUI_new : BaseUI
{
    [SerializeField]
    private GameObject shopItemPrefab;
    [SerializeField]
    private GameObject buttonPanel;
    [SerializeField]
    private RectTransform viewPort;
    [SerializeField]
    private Transform content;
    [SerializeField]
    private ContentSizeFitter contentSF;
    private List<PayTypeButton> payTypeButtonList = new List<PayTypeButton>();
    public List<PayTypeInfo> payButtonList = new List<PayTypeInfo>();
    private List<GUIShopItem> guiShopItems = new List<GUIShopItem>();

    // Use this for initialization
    void Start()
    {
		shopItemPrefab.SetActive (false);
    }

    public void UpdateDisplay()
    {
        while (this.content.childCount > 0)
        {
            UnityEngine.Object.DestroyImmediate(this.content.GetChild(0).gameObject);
        }

        this.guiShopItems.Clear();

        List<StoreKitShopItem> gemsPurchases = SingletonMonoBehaviour<ShopManager>.Instance.GemsPurchases;
        int count = gemsPurchases.Count;

        if (count > 3)
        {
            contentSF.verticalFit = ContentSizeFitter.FitMode.MinSize;
        }
        else
        {
            contentSF.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        }

        for (int i = 0; i < count; i++)
        {
            Debug.Log("Gems item Id = " + gemsPurchases[i].ShopItemID);
            GameObject gameObject = Instantiate<GameObject>(this.shopItemPrefab);
            gameObject.SetActive(true);
            gameObject.transform.SetParent(this.content);
            gameObject.transform.localPosition = Vector3.zero;
            GUIShopItem component = gameObject.GetComponent<GUIShopItem>();
            component.ShopItemInfo = gemsPurchases[i];
            this.guiShopItems.Add(component);
            component.price.gameObject.SetActive(false);

            component.adIcon.SetActive(false);
            if (gemsPurchases[i].ShopItemID == "gems.ad")
            {
                component.adIcon.SetActive(true);
                if (!IRonAD.instance.IsVideoReady())
                {
                    component.adIcon.transform.Find("Image").gameObject.SetActive(false);
                    component.adIcon.transform.Find("Image_Gray").gameObject.SetActive(true);
                    (component.BuyButton.transform.Find("Image-Right/Button-Buy").GetComponent<Image>()).color = new Color(172/255.0f,172/255.0f,172/255.0f);
                  
                    component.BuyButton.GetComponent<Button>().enabled = false;
                    component.BuyButton.GetComponent<UIButtonScale>().enabled =false;
                }
                else
                {
                    component.adIcon.transform.Find("Image").gameObject.SetActive(true);
                    component.adIcon.transform.Find("Image_Gray").gameObject.SetActive(false);
                    (component.BuyButton.transform.Find("Image-Right/Button-Buy").GetComponent<Image>()).color = new Color(14/255.0f,176/255.0f,234/255.0f);

                    component.BuyButton.GetComponent<Button>().enabled = true;
                    component.BuyButton.GetComponent<UIButtonScale>().enabled = true;
                }
            }
            else
            {
                component.price.gameObject.SetActive(true);
                (component.BuyButton.transform.Find("Image-Right/Button-Buy").GetComponent<Image>()).color = new Color(100/255.0f, 184/255.0f, 4/255.0f);
            }
        }

        UpdatePresent();
        OnUpdateUI();
    }

    private void ClosePopup(GameObject obj)
    {
        UIManager.Instance.GetPreWindow().Open(true);
    }

    public override void Open(bool isClosePreScreen = false)
    {
        UIManager.Instance.navigationBar.FunctionIndex2 = 2;
        UpdatePresent();

        if (!SingletonMonoBehaviour<ShopManager>.Instance.HaveTwoPayType)
        {
            GameObject payTypeButtomPanel = transform.parent.Find("NavigationBar/PayTypeButtonPanel").gameObject;
            viewPort.offsetMin = new Vector2(viewPort.offsetMin.x, viewPort.offsetMin.y);
            viewPort.offsetMax = new Vector2(viewPort.offsetMax.x, payTypeButtomPanel.GetComponent<RectTransform>().offsetMax.y);
        }

        base.Open(isClosePreScreen);

        IAPManager.instance.onUpdateUI += OnUpdateUI;
        IAPManager.instance.RequestProductList();

        UpdateDisplay();
    }

    public override void Close()
    {
        base.Close();
        IAPManager.instance.onUpdateUI -= OnUpdateUI;
    }

    public override void UpdateUI()
    {
        SkyNet.GetProductInfoAll();

        if (!ShopManager.GetProductInfo)
            SingletonMonoBehaviour<ShopManager>.Instance.CallBackProductInfoFromLocal();
    }

	public void UpdatePresent() {
		foreach (GUIShopItem gsi in guiShopItems) {
			gsi.UpdateDiscount ();
		}
	}

    private void OnUpdateUI()
    {
        foreach (GUIShopItem gsi in guiShopItems)
        {
            ProductData pData = IAPManager.instance.GetProductData(gsi.ShopItemInfo.ShopItemID);

            if (pData == null)
            {
                continue;
            }

            gsi.ShopItemInfo.CurrencyUnit = pData.priceCurrencyCode;
            gsi.ShopItemInfo.PriceSDK = (float)pData.price;
            gsi.UpdateData();
        }
    }
}
