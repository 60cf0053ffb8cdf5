using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuHooksTests
{
	[Fact]
	public void SplashLoader_FiresTheIntroFadeOutOnStart()
	{
		TestScene.New();
		int fadeOuts = 0;
		System.Action onFadeOut = () => fadeOuts++;
		SplashLoader.SplashIntroFadeOut += onFadeOut;
		new GameObject("Splash").AddComponent<SplashLoader>();
		EngineHost.RunFrames(3);
		SplashLoader.SplashIntroFadeOut -= onFadeOut;
		Assert.Equal(1, fadeOuts);
	}

	[Fact]
	public void MainLoading_OutlivesTheSceneItCameIn()
	{
		TestScene.New();
		UIMainLoading loading = null;
		GameObject other = null;
		EngineHost.RegisterScene("MenuHooksTests.Loading", () =>
		{
			loading = new GameObject("UIMainLoading").AddComponent<UIMainLoading>();
			other = new GameObject("Other");
		});
		EngineHost.RegisterScene("MenuHooksTests.Next", () => { });
		EngineHost.LoadScene("MenuHooksTests.Loading");
		EngineHost.LoadScene("MenuHooksTests.Next");
		Assert.True(loading != null);
		Assert.True(other == null);
	}

	[Fact]
	public void OpenScreenButton_StoreFromTheMapAnnouncesTheStore_OtherwiseNot()
	{
		TestScene.New();
		UIManager.mPreWindowStack.Clear();
		UIManager manager = new GameObject("UIManager").AddComponent<UIManager>();
		HelpPopup screen = new GameObject("MapUI").AddComponent<HelpPopup>();
		TestScene.Set(manager, "currentScreen", screen);
		OpenScreen store = null, heroes = null;
		EngineHost.Build(() =>
		{
			store = new GameObject("StoreButton").AddComponent<OpenScreen>();
			store.gameObject.AddComponent<tk2dUIItem>();
			store.screen = UIScreenIDEnum.Store;
			heroes = new GameObject("GemsButton").AddComponent<OpenScreen>();
			heroes.gameObject.AddComponent<tk2dUIItem>();
			heroes.screen = UIScreenIDEnum.Gems;
		});
		int announced = 0;
		System.Action onStore = () => announced++;
		OpenScreen.OnStoreWillOpenAfterMap += onStore;

		screen.ID = UIScreens.MapUI;
		heroes.GetComponent<tk2dUIItem>().SimulateClick();
		store.GetComponent<tk2dUIItem>().SimulateClick();
		screen.ID = UIScreens.GunsUI;
		store.GetComponent<tk2dUIItem>().SimulateClick();
		OpenScreen.OnStoreWillOpenAfterMap -= onStore;
		Assert.Equal(1, announced);
	}

	[Fact]
	public void AchievementEntry_OpenShowsTheRewardPrice_CompletedShowsTheTick()
	{
		TestScene.New();
		GUIAchievementEntryNew entry = new GameObject("Entry").AddComponent<GUIAchievementEntryNew>();
		GUIPriceWithIconNew price = new GameObject("Price").AddComponent<GUIPriceWithIconNew>();
		Text priceLabel = new GameObject("PriceLabel").AddComponent<Text>();
		Image priceIcon = new GameObject("PriceIcon").AddComponent<Image>();
		TestScene.Set(price, "priceLabel", priceLabel);
		TestScene.Set(price, "priceIcon", priceIcon);
		TestScene.Set(price, "isIconHidden", true);
		tk2dSlicedSprite iconBack = new GameObject("IconBack").AddComponent<tk2dSlicedSprite>();
		tk2dTextMesh title = new GameObject("Title").AddComponent<tk2dTextMesh>();
		GameObject tick = new GameObject("Tick");
		TestScene.Set(entry, "iconBack", iconBack);
		TestScene.Set(entry, "title", title);
		TestScene.Set(entry, "description", new GameObject("Description").AddComponent<tk2dTextMesh>());
		TestScene.Set(entry, "priceWithIcon", price);
		TestScene.Set(entry, "checkMark", tick);
		TestScene.Set(entry, "titleNormalColor", Color.white);
		TestScene.Set(entry, "titleCompletedColor", Color.green);
		TestScene.Set(entry, "iconBackNormalColor", Color.gray);
		TestScene.Set(entry, "iconBackCompletedColor", Color.yellow);

		entry.Initialize("Runner", "Run 1000 m", 50, InGameCurrencyType.Coins, false);
		Assert.Equal("Runner", title.text);
		Assert.Equal("Reward: 50", priceLabel.text);
		Assert.True(price.gameObject.activeSelf);
		Assert.True(priceIcon.gameObject.activeSelf);
		Assert.False(tick.activeSelf);
		Assert.Equal(Color.white, title.color);
		Assert.Equal(Color.gray, iconBack.color);

		entry.Initialize("Runner", "Run 1000 m", 50, InGameCurrencyType.Coins, true);
		Assert.True(tick.activeSelf);
		Assert.False(price.gameObject.activeSelf);
		Assert.Equal(Color.green, title.color);
		Assert.Equal(Color.yellow, iconBack.color);
	}
}
