public class HeroesUI : BaseUI
{
	// opened from the store: choosing a hero leads back there, otherwise on to the lobby
	public bool isStore;

	public bool LockSceneOperation { get; private set; }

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

	public override void UpdateUI()
	{
		LockSceneOperation = false;
	}
}
