using UnityEngine;

public class HeroesUI : BaseUI
{
	private const int MAX_LEVEL = 3;

	// opened from the store: choosing a hero leads back there, otherwise on to the lobby
	public bool isStore;

	[SerializeField]
	private HeroShopButtonsControl shopButtons;
	[SerializeField]
	private CenterImage centerImage;
	[SerializeField]
	private HeroUpgradeControl upgradeControl;
	[SerializeField]
	private OutfitNameWithHeader outfitName;

	public bool LockSceneOperation { get; private set; }

	public override void OnEnable()
	{
		base.OnEnable();
		OutfitViewController.OnHeroOutfitChanged += UpdateHero;
		BuyHeroPopup.BuyRoleSuccess += HeroBought;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		OutfitViewController.OnHeroOutfitChanged -= UpdateHero;
		BuyHeroPopup.BuyRoleSuccess -= HeroBought;
	}

	public void SelectionHero()
	{
		if (LockSceneOperation)
			return;

		LockSceneOperation = true;
		OutfitViewController.Instance.ChooseOutfit(OutfitViewController.Instance.CurrentOutfitID);

		if (isStore)
		{
			UIManager.Instance.OpenPreScreen();
		}
		else
		{
			UIManager.Get(UIScreens.GameStarUI).Open(true);
		}
	}

	// the buy button: the hero's buy popup
	public void BuyHero()
	{
		UIManager.Get(UIScreens.BuyHeroPopup).Open(false);
	}

	// the upgrade button: the hero's next perk for its price
	public void UpgradeHero()
	{
		HeroOutfit hero = OutfitViewController.Instance.CurrentOutfit;
		hero.OutfitPriceData.PreBuyAction(hero, item => item.TryBuy(), () => UpdateHero(hero));
	}

	public override void UpdateUI()
	{
		LockSceneOperation = false;
		UpdateHero(OutfitViewController.Instance.CurrentOutfit);
	}

	private void HeroBought()
	{
		OutfitViewController.Instance.ChooseOutfit(OutfitViewController.Instance.CurrentOutfitID);
		UpdateHero(OutfitViewController.Instance.CurrentOutfit);
	}

	// the shop buttons, ticks, perk list and name of the hero in the centre
	private void UpdateHero(HeroOutfit hero)
	{
		if (!hero.IsBought)
		{
			shopButtons.SetBuyState(hero);
		}
		else if (hero.Level < MAX_LEVEL)
		{
			shopButtons.SetUpgradeState(hero.GetPerkByGunLevel(hero.Level).Currency, hero.GetPerkByGunLevel(hero.Level).Price);
		}
		else
		{
			shopButtons.SetUpgradeState(InGameCurrencyType.Coins, -1);
		}
		centerImage.SetTickObj();
		upgradeControl.UpdateHeroUpdateItem(hero);
		outfitName.UpdateState();
	}
}
