using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreHubTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static T Screen<T>(UIScreens id) where T : BaseUI
	{
		GameObject go = new GameObject(id.ToString());
		go.AddComponent<RectTransform>();
		go.transform.SetParent(UIManager.Instance.transform, false);
		go.SetActive(false);
		T ui = go.AddComponent<T>();
		ui.ID = id;
		TestScene.Get<Dictionary<UIScreens, BaseUI>>(UIManager.Instance, "opendUIMap")[id] = ui;
		return ui;
	}

	static GameObject Button(BaseUI ui, string field)
	{
		GameObject button = new GameObject(field);
		button.transform.SetParent(ui.transform, false);
		TestScene.Set(ui, field, button);
		return button;
	}

	[Fact]
	public void StoreHub_ShowsBuyableWeapons_ButtonsOpenShops_DoneGoesBack()
	{
		RunObstaclesTests.Game();
		BaseUI first = UIManager.Instance.CurrentScreen;
		StoreUI store = null;
		GameObject done = null, gems = null, weapons = null;
		Text count = null;
		EngineHost.Build(() =>
		{
			store = Screen<StoreUI>(UIScreens.StoreUI);
			done = Button(store, "buttonDone");
			foreach (string name in new[] { "heroesButton", "boostersButton", "batteriesButton", "coinsButton" }) Button(store, name);
			gems = Button(store, "gemsButton");
			weapons = Button(store, "weaponsRoot");
			count = new GameObject("Count").AddComponent<Text>();
			TestScene.Set(store, "weaponsText", count);
		});
		BaseUI gemsUI = Screen<TestScreen>(UIScreens.GemsUI_new);
		GunViewController.Instance.CurrentWeapon.InitData();
		int buyable = GunViewController.Instance.BuyableGunsCount;
		Assert.True(buyable > 0);

		store.Open(true);
		EngineHost.RunFrames(1);
		Assert.True(weapons.activeSelf);
		Assert.Equal(buyable.ToString(), count.text);
		Assert.Same(store, UIManager.Instance.CurrentScreen);

		UIHost.Click(done);
		Assert.Same(first, UIManager.Instance.CurrentScreen);
		Assert.True(first.IsShow);
		Assert.False(store.IsShow);

		store.Open(true);
		UIHost.Click(gems);
		Assert.Same(gemsUI, UIManager.Instance.CurrentScreen);
		Assert.False(store.IsShow);
		Assert.Same(store, UIManager.Instance.GetPreWindow());
	}

	[Fact]
	public void GiftReward_HidesTheOpenScreens_OnCloseReopensThemAndTheCallersScreen_RestoresTheWindowStack()
	{
		RunObstaclesTests.Game();
		BaseUI first = UIManager.Instance.CurrentScreen;
		BaseUI bonuses = Screen<TestScreen>(UIScreens.BonusesUI);
		bonuses.Open(false);
		List<BaseUI> stack = new List<BaseUI>(UIManager.mPreWindowStack);
		Assert.Equal(new List<BaseUI> { first }, stack);
		GiftRewardScreenUI gift = null;
		GUIOfferGiftRewardControl control = null;
		EngineHost.Build(() =>
		{
			gift = Screen<GiftRewardScreenUI>(UIScreens.GiftRewardScreenUI);
			control = new GameObject("RewardControl").AddComponent<GUIOfferGiftRewardControl>();
			foreach (string name in new[] { "giftGameObject", "giftBumpedGameObject" }) TestScene.Set(control, name, new GameObject(name));
			TestScene.Set(control, "giftCamera", new GameObject("GiftCamera").AddComponent<Camera>());
			TestScene.Set(control, "giftTopCamera", new GameObject("GiftTopCamera").AddComponent<Camera>());
			TestScene.Set(control, "textTween", new GameObject("Text").AddComponent<UITweenScale>());
			TestScene.Set(control, "backgroundTween", new GameObject("Background").AddComponent<TweenColor>());
			gift.RewardControl = control;
		});
		int finished = 0;

		Profile.Instance.OpenFreeEnergysRewardUI(bonuses, UIScreens.BonusesUI, BoosterType.Coins, 500, () => finished++);
		Assert.Same(gift, UIManager.Instance.CurrentScreen);
		Assert.False(first.IsShow);

		control.CloseEvent();
		Assert.Equal(1, finished);
		Assert.False(gift.IsShow);
		Assert.True(first.IsShow);
		Assert.True(bonuses.IsShow);
		Assert.Same(bonuses, UIManager.Instance.CurrentScreen);
		Assert.Equal(UIScreens.NONEUI, gift.oldUI);
		Assert.Null(control.CloseEvent);
	}
}
