/*
 * Shows the pre-game price or free-use state of one booster on its buy button. UpdateContent reads
 * the booster from BoosterManager. Through IsAvailableStateActivated it shows either the owned
 * count with a use label and bounce, or a currency icon and price, and then fills the localized
 * title. Pressing the target button hides all of these and stops the bounce.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreGameBoosterPrice : MonoBehaviour
{
	#region Private, Serialized Fields


	private const string AVAILABLE_COUNT_PREFIX = "x";
	private const string HEADSTART_TITLE_KEY = "gui.boosters.headstart";
	private const string BONUS_MULTIPLIER_TITLE_KEY = "gui.boosters.multiplierBooster";
	private const string BONUS_AMMO_TITLE_KEY = "gui.boosters.ammo";


	[SerializeField]
	private BoosterType boosterType;
	[SerializeField]
	private BuyPropsButton targetButton;
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text price;
	[SerializeField]
	private Text availableCount;
	[SerializeField]
	private GameObject useText;
	[SerializeField]
	private Image icon;

	private GUIBounceControl bounceControl;
	private bool isAvailableStateActivated;

	#endregion


	#region Properties

	private bool IsAvailableStateActivated
	{
		get
		{
			return isAvailableStateActivated;
		}
		set
		{
			isAvailableStateActivated = value;
			if (value)
			{
				// Shows the prefix plus the number, e.g. "x3" when three are owned.
				availableCount.text = AVAILABLE_COUNT_PREFIX + BoosterInfo.AvailableCount;
				IsBounceActivated = true;
			}
			else
			{
				// Coins boosters use the coins sprite; any other currency type falls through to
				// the gems sprite.
				string icon_name = BoosterInfo.InGameCurrencyType == InGameCurrencyType.Coins ? "coins_store" : "gems_store";
				icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, icon_name);
				price.text = BoosterInfo.Price.ToString();
			}

			// The two groups toggle in opposite ways: count and use text when available, icon and
			// price otherwise.
			availableCount.gameObject.SetActive(value);
			useText.SetActive(value);
			icon.gameObject.SetActive(!value);
			price.gameObject.SetActive(!value);

			SetUpTitle();
		}
	}

	/// <summary>
	/// Looked up again on every access, so it reflects the manager's current data.
	/// </summary>
	private BoosterShopItem BoosterInfo
	{
		get
		{
			return BoosterManager.Instance.GetBoosterByType(boosterType);
		}
	}

	/// <summary>
	/// Searched for once in the children and then cached.
	/// </summary>
	private GUIBounceControl BounceControl
	{
		get
		{
			if (bounceControl == null)
			{
				bounceControl = GetComponentInChildren<GUIBounceControl>();
			}
			return bounceControl;
		}
	}

	/// <summary>
	/// Write-only; does nothing when no GUIBounceControl child exists.
	/// </summary>
	private bool IsBounceActivated
	{
		set
		{
			if (BounceControl != null)
			{
				if (value)
				{
					BounceControl.Show();
				}
				else
				{
					BounceControl.Hide();
				}
			}
		}
	}

	#endregion


	#region Non-Public Methods

	#region MonsoBehaviour implementation

	private void OnEnable()
	{
		// Added on enable and removed on disable, so each enabled period holds one handler.
		targetButton.OnPressed += TargetButton_OnPressed;
	}

	private void OnDisable()
	{
		targetButton.OnPressed -= TargetButton_OnPressed;
	}

	#endregion

	#region Event Handlers

	private void TargetButton_OnPressed()
	{
		IsBounceActivated = false;
		availableCount.gameObject.SetActive(false);
		useText.SetActive(false);
		icon.gameObject.SetActive(false);
		price.gameObject.SetActive(false);
	}

	#endregion

	#endregion

	public void UpdateContent()
	{
		// Owned boosters make the button free to use; a count of zero or less shows the price
		// instead.
		if (BoosterInfo.AvailableCount > 0)
		{
			IsAvailableStateActivated = true;
			targetButton.IsFreeUseAvailable = true;
		}
		else
		{
			IsAvailableStateActivated = false;
			targetButton.IsFreeUseAvailable = false;
		}
	}

	private void SetUpTitle()
	{
		switch (boosterType)
		{
			case BoosterType.Headstart:
				title.text = LocalisationManager.Instance.GetTextByKey(HEADSTART_TITLE_KEY);
				break;
			case BoosterType.AmmoBonus:
				string ammoBonusTitle = LocalisationManager.Instance.GetTextByKey(BONUS_AMMO_TITLE_KEY);
				GunViewController gunController = GunViewController.Instance;
				// Replaces %tag_target% with the shot count the current weapon gets at its ammo
				// booster upgrade level.
				title.text = ammoBonusTitle.Replace("%tag_target%", gunController.CurrentWeapon.GetShotsForValue(gunController.CurrentWeapon.CurrentAmmoBoosterUpgradeCount).ToString());
				break;
			// Any booster type other than Headstart and AmmoBonus uses the multiplier title with
			// the booster's current boost value.
			default:
				string multiplierBonusTitle = LocalisationManager.Instance.GetTextByKey(BONUS_MULTIPLIER_TITLE_KEY);
				title.text = multiplierBonusTitle.Replace("%tag_target%", BoosterInfo.CurrentBoostValue.ToString());
				break;
		}
	}
}
