/*
 * Drives the gun shop's three-button bar. SetBuyState, SetUpgradeState and SetRateMeState each set
 * the center button's price text, icon and background colour, show or hide the right (upgrade)
 * button, and record the result in CurrentState. UseBigBuyLabel switches which of two text meshes
 * the center price writes to, and it copies the text across so the switch keeps what was shown.
 * While enabled, a click on the left button sends a DlogManager event keyed by the current screen
 * and gun.
 */
using UnityEngine;

public class GUIGunShopButtonsControl : MonoBehaviour
{
	public enum GunShopButtonState
	{
		Buy,
		ChooseUpgrade,
		RateMe,
	}
	
	const string OK_KEY = "gui.button.ok";
	const string RATE_KEY = "gui.writeReview.button";
	
	[SerializeField]
	GUICustomizableButton leftButton;
	[SerializeField]
	GUICustomizableButton centerButton;
	[SerializeField]
	GUICustomizableButton rightButton;
	[SerializeField]
	GUIPriceWithIcon upgradePrice;
	[SerializeField]
	GUIPriceWithIcon centerButtonPrice;
	[SerializeField]
	tk2dTextMesh smallBuyLabel;
	[SerializeField]
	tk2dTextMesh bigBuyLabel;
	
	bool useBigBuyLabel = false;
	
	GunShopButtonState currentState;
	
	/// <summary>
	/// Colours are given as 0–255 values divided by 255; green is RGB 120,197,33. Buy and rate
	/// states use green, and the upgrade state uses blue.
	/// </summary>
	Color greenButtonBack = new Color(120.0f / 255.0f, 197.0f / 255.0f, 33.0f / 255.0f);
	Color blueButtonBack = new Color(14.0f / 255.0f, 176.0f / 255.0f, 234.0f/ 255.0f);


	public GunShopButtonState CurrentState
	{
		get
		{
			return currentState;
		}
	}
	
	public GUICustomizableButton CenterButton
    {
        get
        {
            return centerButton;
        }
    }
	
	public GUICustomizableButton RightButton
	{
		get
		{
			return rightButton;
		}
	}
	
	public bool UseBigBuyLabel
	{
		get
		{
			return useBigBuyLabel;
		}
		set
		{
			// Setting the same value again does nothing. Only a real change retargets
			// centerButtonPrice and toggles the two labels.
			if(UseBigBuyLabel != value)
			{
				useBigBuyLabel = value;
				if(useBigBuyLabel)
				{
					centerButtonPrice.PriceLabel = bigBuyLabel;
					bigBuyLabel.gameObject.SetActive(true);
					smallBuyLabel.gameObject.SetActive(false);
					
					// Copies the text of the label being hidden, so the label now shown keeps the
					// current price.
					bigBuyLabel.text = smallBuyLabel.text;
				}
				else
				{
					centerButtonPrice.PriceLabel = smallBuyLabel;
					smallBuyLabel.gameObject.SetActive(true);
					bigBuyLabel.gameObject.SetActive(false);
					
					smallBuyLabel.text = bigBuyLabel.text;
				}
			}
		}
	}
	
    private void OnEnable()
    {
        leftButton.Button.OnClick += LeftButton_Button_OnClick;
    }

    private void OnDisable()
    {
        leftButton.Button.OnClick -= LeftButton_Button_OnClick;
    }

    void LeftButton_Button_OnClick()
    {
        if (UIManager.Instance.CurrentScreen != null)
        {
            // Joins the screen ID and gun ID with no separator, then adds a dot and
            // DlogManager.DOWN_BACK. Nothing is sent when there is no current screen.
            DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.DOWN_BACK));
        }
    }

	public void SetBuyState(PriceData priceData)
	{
		// The big label is the default here. Only an in-game coin price falls back to the small
		// label. Coin and gem prices get the matching store icon, and prices that are not in-game
		// hide the icon.
		UseBigBuyLabel = true;
		centerButtonPrice.IsIconHidden = false;
		if(priceData is PriceDataInGame)
		{
			PriceTierManager.PriceTier priceTier = ((PriceDataInGame)priceData).PriceTier;
			
			if(priceTier.Currency == InGameCurrencyType.Coins)
			{
				UseBigBuyLabel = false;
				centerButtonPrice.PriceIcon.SetSprite("coins_store");
			} else if (priceTier.Currency == InGameCurrencyType.Gems) {
				centerButtonPrice.PriceIcon.SetSprite("gems_store");
			}
		}
		else
		{
			centerButtonPrice.IsIconHidden = true;
		}
		// Written after the label choice, so the text lands in whichever label UseBigBuyLabel now
		// points to.
		centerButtonPrice.SetPrice(priceData.PriceString, false);
		centerButton.BackgroundColor = greenButtonBack;
		rightButton.gameObject.SetActive(false);
		currentState = GunShopButtonState.Buy;
	}
	
	public void SetUpgradeState(InGameCurrencyType currency, float price)
	{
		UseBigBuyLabel = true;
		
		// A price of zero or less hides the right button. Otherwise the price is shown in whole
		// units with "F0", so 149.6 shows as "150".
		if(price > 0.0f)
		{
			rightButton.gameObject.SetActive(true);
			
			if(currency == InGameCurrencyType.Coins)
			{
				upgradePrice.PriceIcon.SetSprite("coins_store");
			}
			else if(currency == InGameCurrencyType.Gems)
			{
				upgradePrice.PriceIcon.SetSprite("gems_store");
			}
			else
			{
				upgradePrice.IsIconHidden = true;
			}
			upgradePrice.SetPrice(price.ToString("F0"), false);
		}
		else
		{
			rightButton.gameObject.SetActive(false);	
		}

		centerButtonPrice.IsIconHidden = true;
		// The center button shows OK_KEY as its price text, with no icon.
		centerButtonPrice.SetPrice(OK_KEY, false);
		centerButton.BackgroundColor = blueButtonBack;
		currentState = GunShopButtonState.ChooseUpgrade;
	}
	
	public void SetRateMeState()
	{
		rightButton.gameObject.SetActive(false);
		centerButtonPrice.IsIconHidden = true;
		centerButtonPrice.SetPrice(RATE_KEY, false);
		centerButton.BackgroundColor = greenButtonBack;
		currentState = GunShopButtonState.RateMe;
		
		// The label switch comes last. If the big label was active, RATE_KEY was just written to
		// it, and turning UseBigBuyLabel off copies that text to the small label.
		UseBigBuyLabel = false;
	}
}
