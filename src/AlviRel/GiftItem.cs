using UnityEngine;
using UnityEngine.UI;

public class GiftItem : MonoBehaviour
{
    [SerializeField]
    private Text m_giftName;
    [SerializeField]
    protected Text m_giftDesc;
    [SerializeField]
    private GameObject m_closeButton;
    [SerializeField]
    private Text m_heroWeaponLabel;
	[SerializeField]
	private GameObject m_countDown;
    [SerializeField]
    private Text m_time;
    [SerializeField]
    private Text m_btnName;
    
    protected GiftDatas gDatas;
    public GiftDatas GDadas { get { return this.gDatas; } set { this.gDatas = value; this.InitGift(); } }

    public GameObject CloseButton { get { return this.m_closeButton; } }

	void Update()
	{
        if (GDadas != null && GDadas.GiftType == GiftName.CharacterWeapon)
        {
            if(null != m_time)
            {

            }
        }
	}
    private void InitGift()
    {
        if(null != m_heroWeaponLabel)
        {
            m_heroWeaponLabel.text = GetHeroAndWeaponName();
            CustomDebug.LogError(GetHeroAndWeaponName());
        }
		if (null != m_countDown) {
			m_countDown.SetActive (false);
		}
        if(null != m_btnName)
        {
            m_btnName.text = gDatas.btnName;
        }
        DlogManager.DlogEvent(string.Format("GiftPopup_{0}", gDatas.id));
    }
    
    public void OnBuy()
    {
        DlogManager.DlogEvent(string.Format("GiftPurchase_{0}", gDatas.id));
        if (!gDatas.CanBuy)
        {
            UIManager.Instance.OpenDialog("You have bought it, can't buy again", "gui.DialogPopup.title", "OK", null);
        }
        else if(!GiftManager.Instance.HasPayHero(gDatas))
        {
            UIManager.Instance.OpenDialog("Your character have got it, can't buy again", "gui.store.button.cn_gift_buyTip", "OK", null);
        }
        else
        {
            if (OnLineSetting.instance.SecondConfirmationGift && gDatas.GiftPrice > 0)
                UIManager.Instance.OpenDialogYesNO(gDatas.GiftPrice.ToString(), gDatas.giftName, ItemBuyCallback);
            else
                ItemBuyCallback(true);
        }
        DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, gDatas.giftName);
    }

    void ItemBuyCallback(bool obj)
    {
        if (obj)
        {
            IAPManager.instance.Purchase(gDatas.id);
        }
    }

    private string GetHeroAndWeaponName()
    {
        string _result = string.Empty;
        if (gDatas != null)
        {
            var _goodItem = GiftManager.Instance.GetItemData(this.gDatas.GiftType);
            if (_goodItem != null)
            {
                if (_goodItem.heros != null && _goodItem.heros.Count > 0)
                {
                    _result += LocalisationManager.Instance.GetTextByKey(OutfitViewController.Instance.GetHeroOutfitByID((OutfitID)_goodItem.heros[0]).GunName);
                }
                if (_goodItem.guns != null && _goodItem.guns.Count > 0)
                {
                    if (_result != string.Empty) _result += "+";
                    _result += LocalisationManager.Instance.GetTextByKey(GunViewController.Instance.GetGunByID((GunID)_goodItem.guns[0]).GunName);
                }
            }
        }
        return _result;
    }
}
