/*
 * Lets the player choose a payment method by tinting one of up to three buttons and writing the
 * choice to ShopManager.Instance.SettingsPayType. Array index maps onto PayType: 0 Message to
 * MessagePay, 1 Wechat to OtherPay, 2 Vivo to ThirdPay; further entries get no handler or tint.
 * Start wires the clicks, and OnEnable plus every click recolor all buttons from the shared
 * setting, so the highlight follows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayTypeItem : MonoBehaviour {
    [SerializeField]
    private Color m_selectColor;
    [SerializeField]
    private Color m_normalColor;
    [SerializeField]
    private GameObject[] m_payTypeButton;

    public enum PayType{
        Message,
        Wechat,
        Vivo
    }
	void Start () {
        for (int i = 0; i < m_payTypeButton.Length; i++)
        {
            if (null != m_payTypeButton[i])
            {
                PayType type = (PayType)i;
                if (type == PayType.Message)
                {
                    UIEventListener.Get(m_payTypeButton[i]).onClick += SelectMessagePayButton;
                }
                else if (type == PayType.Wechat)
                {
                    UIEventListener.Get(m_payTypeButton[i]).onClick += SelectWechatPayButton;
                }
                else if (type == PayType.Vivo)
                {
                    // The Vivo button is visible only when SkyNet.Version_VV is true, but its
                    // handler is wired regardless.
                    m_payTypeButton[i].SetActive(SkyNet.Version_VV);
                    UIEventListener.Get(m_payTypeButton[i]).onClick += SelectVivoPayButton;
                }
            }
        }
	}
	
	void Update () {
	
	}
    void OnEnable()
    {
        UpdateButtons();
    }
    void UpdateButtons()
    {
        for (int i = 0; i < m_payTypeButton.Length; i++)
        {
            if (null != m_payTypeButton[i])
            {
                Image image = m_payTypeButton[i].GetComponent<Image>();
                // Buttons without an Image keep their colour.
                if (null == image)
                    continue;
                PayType type = (PayType)i;
                if (type == PayType.Message)
                {
                    // E.g. with SettingsPayType OtherPay, button 1 gets m_selectColor and buttons
                    // 0 and 2 get m_normalColor.
                    image.color = ShopManager.Instance.SettingsPayType == EPayType.MessagePay ? m_selectColor : m_normalColor;
                }
                else if (type == PayType.Wechat)
                {
                    image.color = ShopManager.Instance.SettingsPayType == EPayType.OtherPay ? m_selectColor : m_normalColor;
                }
                else if (type == PayType.Vivo)
                {
                    image.color = ShopManager.Instance.SettingsPayType == EPayType.ThirdPay ? m_selectColor : m_normalColor;
                }
            }
        }

    }
    void SelectMessagePayButton(GameObject go)
    {
        ShopManager.Instance.SettingsPayType = EPayType.MessagePay;
        UpdateButtons();
    }
    void SelectWechatPayButton(GameObject go)
    {
        ShopManager.Instance.SettingsPayType = EPayType.OtherPay;
        UpdateButtons();
    }
    void SelectVivoPayButton(GameObject go)
    {
        ShopManager.Instance.SettingsPayType = EPayType.ThirdPay;
        UpdateButtons();
    }
}
