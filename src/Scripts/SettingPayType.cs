/*
 * Lets the player choose between two payment types. Start shows the type stored in ShopManager,
 * and each button stores its own type. The selected button is drawn in full color while the other
 * is dimmed, and a label shows the current choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPayType : MonoBehaviour
{

	[SerializeField]
	private GameObject ThirdPayButton;
	[SerializeField]
	private Image ThirdSprite;

	[SerializeField]
	private GameObject MessagePayButton;
	[SerializeField]
	private Image MessageSprite;

	[SerializeField]
	private Text CurPayType;

	private Color DefaultColor = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Dimmed tint for the unselected button: black at 30% alpha.
	/// </summary>
	private Color ChangeColor = new Color(0f, 0f, 0f, 0.3f);

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(ThirdPayButton).onClick = ThirdPayButtonCB;
		UIEventListener.Get(MessagePayButton).onClick = MessagePayButtonCB;

		SwitchState (ShopManager.Instance.SettingsPayType);
	}

	void ThirdPayButtonCB(GameObject ob)
	{
		SwitchState (EPayType.ThirdPay);
	}

	void MessagePayButtonCB(GameObject ob)
	{
		SwitchState (EPayType.MessagePay);
	}

	void SwitchState(EPayType payType)
	{
		// Stored first and then read back to pick the look, so the display matches what the shop
		// holds.
		ShopManager.Instance.SettingsPayType = payType;

		if (ShopManager.Instance.SettingsPayType == EPayType.ThirdPay)
		{
			ThirdSprite.color = DefaultColor;
			MessageSprite.color = ChangeColor;
			CurPayType.text = "优惠支付";
		}
		else
		{
			ThirdSprite.color = ChangeColor;
			MessageSprite.color = DefaultColor;
			CurPayType.text = "短信支付";
		}
	}
}
