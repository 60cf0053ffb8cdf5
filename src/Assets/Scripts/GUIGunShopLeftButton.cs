/*
 * Fills the gun shop's left upgrade panel. SetPrice shows the upgrade button with a price and
 * currency icon and resizes two layout cells to fit them. SetAllPerksUnlocked hides the button and
 * shows a tinted info background with the well-done label. A click on the upgrade button, while
 * enabled, only plays a sound here.
 */
using UnityEngine;

public class GUIGunShopLeftButton : MonoBehaviour {
	[SerializeField]
	tk2dUIItem upgradeButton;
	
	[SerializeField]
	tk2dBaseSprite infoBackground;
	[SerializeField]
	tk2dTextMesh upgradePriceLabel;
	[SerializeField]
	tk2dSprite currencyIcon;
	[SerializeField]
	GUILayoutCell priceLabelCell;
	[SerializeField]
	GUILayoutCell currencyIconCell;

	[SerializeField]
	tk2dTextMesh wellDoneLabel;
	[SerializeField]
	tk2dTextMesh lockedByRankLabel;
	[SerializeField]
	Color infoNodeWellDoneColor;
	[SerializeField]
	Color lockedColor;
	
	[SerializeField]
	GUILayouter layouter;
	
	private void OnEnable()
	{
		upgradeButton.OnClick += Button_OnClick;
	}
	
	private void OnDisable()
	{
		upgradeButton.OnClick -= Button_OnClick;
	}

	public void SetPrice(int price, InGameCurrencyType currency)
	{
		upgradeButton.gameObject.SetActive(true);
		infoBackground.gameObject.SetActive(false);
		
		upgradePriceLabel.text = price.ToString();
		// The cell width is the label mesh width plus the layouter's default offset, halved on
		// retina. For example, a width of 80 with an offset of 10 gives 90, or 45 on retina.
		priceLabelCell.SizeValue = (upgradePriceLabel.CurrentMeshBounds.size.x + GUILayouter.DEFAULT_OFFSET) * (tk2dSystem.IsRetina ? 0.5f : 1.0f);
		layouter.UpdateLayout();


		// Any other currency leaves the previous icon sprite in place.
		if (currency == InGameCurrencyType.Coins) {
						currencyIcon.SetSprite ("coins_store");
		} else if (currency == InGameCurrencyType.Gems) {
						currencyIcon.SetSprite ("gems_store");
				}
		// Uses the untrimmed sprite bounds so the cell covers the full sprite frame, halved on
		// retina like the label cell.
		currencyIconCell.SizeValue = currencyIcon.GetUntrimmedBounds().size.x * (tk2dSystem.IsRetina ? 0.5f : 1.0f);
	}
	
	public void SetAllPerksUnlocked()
	{
		upgradeButton.gameObject.SetActive(false);
		infoBackground.gameObject.SetActive(true);
		
		// Shows the well-done text and hides the locked-by-rank text, then tints the background
		// with the inspector's well-done colour.
		wellDoneLabel.gameObject.SetActive(true);
		lockedByRankLabel.gameObject.SetActive(false);
		infoBackground.color = infoNodeWellDoneColor;
	}

	private void Button_OnClick() {
		SoundsManager.Play("BuyPerkUp");
	}

	
}
