/*
 * Popup for an upgradable shop item: shopItem must be set before Open, which hands it to the
 * representation, and Later simply closes.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class PropsUpgradePopup : BaseUI {

public Button laterButton;

public ShopItem shopItem;

public GUIUpgradableShopItem upgradabelitemRepresentation;

public override void OnEnable()
	{
		base.OnEnable ();
		// Added on enable and removed on disable, so re-enabling never stacks listeners.
		laterButton.onClick.AddListener( OnLater);

	}

public override void OnDisable()
	{
		base.OnDisable ();
		laterButton.onClick.RemoveListener( OnLater);
	}	
	
	public void OnLater()
	{
		this.CloseAndNoOpenPreWind();
	}
	public override void Open (bool isClosePreScreen = false)
	{
		base.Open (isClosePreScreen);

		upgradabelitemRepresentation.ShopItemInfo=shopItem;

	}

	public override void UpdateUI ()
	{

	}
}
