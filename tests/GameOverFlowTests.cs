using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverFlowTests : System.IDisposable
{
	public void Dispose()
	{
		TestScene.Set(new TaskManager(), "instance", null);
	}

	static UIManager StartGame()
	{
		TestScene.New();
		UIManager.mPreWindowStack.Clear();
		((LinkedList<BaseUI>)typeof(UIManager).GetField("openedUIs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		((Dictionary<UIScreens, BaseUI>)typeof(UIManager).GetField("opendUIMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		GuideManager.Instance.SetFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID);
		EngineHost.Reset();
		Assert.True(Program.Start(900));
		TestScene.NoTaskMissions();
		TestScene.Set(ThirdPersonCameraControl.Instance, "cameraBoundsController", ThirdPersonCameraControl.Instance.gameObject.AddComponent<CameraBoundsController>());
		UIManager.Instance.excessiveBlack = new GameObject("ExcessiveBlack").AddComponent<ExcessiveBlack>();
		return UIManager.Instance;
	}

	static void Register(UIManager manager, UIScreens id, BaseUI ui)
	{
		ui.ID = id;
		TestScene.Get<Dictionary<UIScreens, BaseUI>>(manager, "opendUIMap")[id] = ui;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	static GameOverUI NewGameOverUI(UIManager manager)
	{
		GameObject go = new GameObject("GameOverUI");
		go.SetActive(false);
		GameOverUI ui = go.AddComponent<GameOverUI>();
		ui.StarController = Child<OverStarUI>(go, "Stars").transform;
		ui.LittleTileShow = Child<Transform>(go, "LittleTitle");
		ui.CoinsRewardBlue = Child<Text>(go, "CoinsBlue");
		ui.CoinsRewardRed = Child<Text>(go, "CoinsRed");
		ui.newOfferBuffer = Child<NewOfferButton>(go, "Offers");
		List<GameOverButton> buttons = new List<GameOverButton>();
		for (int i = 0; i < 9; i++)
			buttons.Add(Child<GameOverButton>(ui.newOfferBuffer.gameObject, "Button" + i));
		TestScene.Set(ui.newOfferBuffer, "functionButtons", buttons);
		TestScene.Set(ui.newOfferBuffer, "overUI", ui);
		ui.FightButton = Child<Transform>(go, "Fight").gameObject;
		ui.portraitsRoot = Child<Transform>(go, "Portraits").gameObject;
		ui.starsRoot = Child<Transform>(go, "StarsRoot").gameObject;
		ui.PlayVideoButton = Child<Transform>(go, "Video").gameObject;
		ui.PlayADButton = Child<Transform>(go, "AD").gameObject;
		ui.MyAvatar = Child<Image>(go, "MyAvatar");
		ui.ChallengeAvatar = Child<Image>(go, "ChallengeAvatar");
		UIResultScoreChallengeControl score = Child<UIResultScoreChallengeControl>(go, "Score");
		TestScene.Set(score, "scoreText", Child<Text>(go, "ScoreText"));
		TestScene.Set(score, "distanceGoldText", Child<Text>(go, "GoldText"));
		TestScene.Set(score, "improveLabelText", Child<Text>(go, "Improve"));
		ui.scoreChallengeControl = score;
		GameOverFriendList friends = Child<GameOverFriendList>(go, "Friends");
		TestScene.Set(friends, "loginItem", Child<Transform>(go, "Login").gameObject);
		TestScene.Set(friends, "scrollRect", Child<ScrollRect>(go, "Scroll"));
		TestScene.Set(friends, "content1", Child<RectTransform>(Child<Transform>(go, "C1").gameObject, "Content1"));
		TestScene.Set(friends, "content2", Child<RectTransform>(Child<Transform>(go, "C2").gameObject, "Content2"));
		TestScene.Set(friends, "objFB", Child<Transform>(go, "FB").gameObject);
		TestScene.Set(friends, "objWX", Child<Transform>(go, "WX").gameObject);
		TestScene.Set(ui, "overFriendList", friends);
		TestScene.Set(ui, "taskControl", Child<TaskGameOver>(go, "Tasks"));
		TestScene.Set(ui, "m_retryTweener", Child<UITweenScale>(go, "Retry"));
		TestScene.Set(ui, "m_homeButton", Child<Transform>(go, "Home").gameObject);
		TestScene.Set(ui, "m_bottomTweener", Child<Transform>(go, "Bottom").gameObject);
		Register(manager, UIScreens.GameOverUI, ui);
		GameObject game = new GameObject("GameUI");
		game.SetActive(false);
		Register(manager, UIScreens.GameUI, game.AddComponent<GameUI>());
		return ui;
	}

	[Fact]
	public void GameOver_EndlessRun_ShowsCoinsWithNodeBonusAndScore_SavesNodeBestAndTopScore()
	{
		UIManager manager = StartGame();
		GameOverUI ui = null;
		EngineHost.Build(() => ui = NewGameOverUI(manager));
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		Profile.Instance.MapData.CurrentNode = 10;
		Profile.Instance.MapData.SetScoreForNode(new Dictionary<int, int> { { 10, 500 } });
		Profile.Instance.CurrentCoins = 40;
		Profile.Instance.CurrentScore = 1200;
		ui.IsGameOver = true;
		ui.Open(true);
		EngineHost.RunFrames(2);

		Assert.Same(ui, manager.CurrentScreen);
		Assert.Equal("44", ui.CoinsRewardBlue.text);
		Assert.Equal(1200, ui.scoreChallengeControl.ScoreValue);
		Assert.Equal(myScoreChallengeState.EndlessSatate, ui.scoreChallengeControl.CurrentState);
		Assert.False(ui.StarController.gameObject.activeSelf);
		Assert.Equal(1200, Profile.Instance.MapData.GetScoreForNode(10));
		Assert.Equal(1200, Profile.Instance.TopScore);
		Assert.True(VIPFunctionManager.Instance.gameFirstResurrection);
	}

	static SecondChancePopup NewSecondChancePopup(UIManager manager)
	{
		GameObject go = new GameObject("SecondChancePopup");
		go.SetActive(false);
		SecondChancePopup popup = go.AddComponent<SecondChancePopup>();
		TestScene.Set(popup, "reviveButton", Child<BoxCollider>(go, "Revive").gameObject);
		TestScene.Set(popup, "reviveButtonVideo", Child<Transform>(go, "ReviveVideo").gameObject);
		TestScene.Set(popup, "skipTimeButton", Child<BoxCollider>(go, "Skip").gameObject);
		TestScene.Set(popup, "reviveButtonText", Child<Text>(go, "ReviveText"));
		TestScene.Set(popup, "closingProgressBar", Child<Image>(go, "Progress"));
		TestScene.Set(popup, "closingTime", 3f);
		TestScene.Set(popup, "skipSeconds", 5f);
		PriceWithIcon price = Child<PriceWithIcon>(go, "Price");
		Text label = Child<Text>(price.gameObject, "Label");
		label.font = new Font();
		TestScene.Set(price, "priceLabel", label);
		TestScene.Set(price, "priceIcon", Child<Image>(price.gameObject, "Icon"));
		TestScene.Set(popup, "price", price);
		TestScene.Set(popup, "bonusTween", Child<UITweenScale>(go, "BonusTween"));
		TestScene.Set(popup, "bonusEffect", Child<EffectControl>(go, "BonusEffect"));
		TestScene.Set(popup, "secondTitle", Child<Text>(go, "Title"));
		Register(manager, UIScreens.SecondChancePopup, popup);
		GameObject ammo = new GameObject("BuyAmmo");
		ammo.SetActive(false);
		GamePurchaseButton buyAmmo = ammo.AddComponent<GamePurchaseButton>();
		TestScene.Set(buyAmmo, "objOffset", Child<Transform>(ammo, "Offset").gameObject);
		TestScene.Set(buyAmmo, "tweenPosition", Child<UITweenPosition>(ammo, "Tween"));
		TestScene.Set(GUIGameScreenControlsManager.Instance, "buyAmmoButton", buyAmmo);
		return popup;
	}

	static SecondChancePopup StartRevive(out GameOverUI over, int freeRevives)
	{
		UIManager manager = StartGame();
		GameOverUI ui = null;
		SecondChancePopup popup = null;
		EngineHost.Build(() =>
		{
			ui = NewGameOverUI(manager);
			popup = NewSecondChancePopup(manager);
		});
		over = ui;
		Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		TestScene.Set(ResurrectionManager.Instance, "firstResurrectionCostKey", "booster.basemultiplier");
		TestScene.Set(ResurrectionManager.Instance, "defaultFreeResurrectionsAmount", freeRevives);
		ResurrectionManager.Instance.ResetParams();
		TestScene.Set(FullScreenFXManager.Instance, "rainbowFx", new GameObject("RainbowFx").AddComponent<EffectControl>());
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		UIManager.Get(UIScreens.GameUI).Open(true);
		popup.Open();
		EngineHost.RunFrames(1);
		return popup;
	}

	[Fact]
	public void RevivePopup_CountsDown_SkipShortensIt_TimeoutCountsACancelAndOpensGameOver()
	{
		GameOverUI over;
		SecondChancePopup popup = StartRevive(out over, 0);
		Assert.True(popup.IsShow);
		Assert.Equal(ResurrectionManager.Instance.CurrentUseCost.ToString(), TestScene.Get<Text>(TestScene.Get<PriceWithIcon>(popup, "price"), "priceLabel").text);
		EngineHost.RunFrames(30);
		Assert.True(popup.IsShow);
		Assert.InRange(TestScene.Get<Image>(popup, "closingProgressBar").rectTransform.sizeDelta.x, 100f, 300f);
		EngineHost.RunFrames(36);
		UIHost.Click(TestScene.Get<GameObject>(popup, "skipTimeButton"));
		EngineHost.RunFrames(2);

		Assert.False(popup.IsShow);
		Assert.Same(over, UIManager.Instance.CurrentScreen);
		Assert.True(over.IsShow);
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);
		Assert.Equal(1, CustomPlayerPrefs.GetInt("ReviveCanceled", 0));
	}

	[Fact]
	public void RevivePopup_FreeReviveResurrects_UnpaidRevivePausesTheCountdown_PaidOneSpendsTheGems()
	{
		GameOverUI over;
		SecondChancePopup popup = StartRevive(out over, 1);
		int resurrections = 0;
		System.Action onResurrect = () => resurrections++;
		ResurrectionManager.ResurrectEvent += onResurrect;
		try
		{
			UIHost.Click(TestScene.Get<GameObject>(popup, "reviveButton"));
		}
		finally
		{
			ResurrectionManager.ResurrectEvent -= onResurrect;
		}
		Assert.Equal(1, resurrections);
		Assert.False(popup.IsShow);
		Assert.False(over.IsShow);

		GameObject saveMe = new GameObject("SaveMe");
		saveMe.transform.parent = ShopManager.Instance.transform;
		TestScene.Set(ShopManager.Instance, "saveMeShopItem", saveMe.AddComponent<ShopItem>());
		popup.Open();
		Profile.Instance.Gems = 0;
		UIHost.Click(TestScene.Get<GameObject>(popup, "reviveButton"));
		EngineHost.RunFrames(150);
		Assert.True(popup.IsShow);
		Assert.Equal(0, Profile.Instance.Gems);

		Profile.Instance.Gems = 100;
		int cost = ResurrectionManager.Instance.CurrentUseCost;
		UIHost.Click(TestScene.Get<GameObject>(popup, "reviveButton"));
		Assert.Equal(100 - cost, Profile.Instance.Gems);
	}

	static PreGameUI NewPreGameUI(UIManager manager)
	{
		GameObject go = new GameObject("PreGameUI");
		go.SetActive(false);
		PreGameUI ui = go.AddComponent<PreGameUI>();
		foreach (string counter in new[] { "dynamicCounterGames", "dynamicCounterCoins" })
		{
			DynamicCounter dynamic = Child<DynamicCounter>(go, counter);
			TestScene.Set(dynamic, "counterText", Child<Text>(dynamic.gameObject, "Text"));
			TestScene.Set(ui, counter, dynamic);
		}
		TestScene.Set(ui, "progressBar", Child<Image>(go, "Progress"));
		Register(manager, UIScreens.PreGameUI, ui);
		return ui;
	}

	[Fact]
	public void GameOverReplay_PaysTheRunEnergy_ResetsTheActor_OpensPreGameThenRunsAgain()
	{
		UIManager manager = StartGame();
		GameOverUI over = null;
		PreGameUI preGame = null;
		GameOverReplay replay = null;
		EngineHost.Build(() =>
		{
			over = NewGameOverUI(manager);
			preGame = NewPreGameUI(manager);
			replay = Child<GameOverReplay>(over.gameObject, "Replay");
			TestScene.Set(replay, "button", Child<Button>(replay.gameObject, "Button").gameObject);
		});
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		EnergyManager.Instance.ChangeEnergyAmountToValue(5f);
		over.Open(true);
		EngineHost.RunFrames(1);
		Actor.Instance.transform.position = new Vector3(0f, 0f, 40f);

		UIHost.Click(TestScene.Get<GameObject>(replay, "button"));
		EngineHost.RunFrames(2);
		Assert.Equal(5f - EnergyManager.Instance.EnergyAmountForPlay, EnergyManager.Instance.EnergyAmount);
		Assert.Same(preGame, manager.CurrentScreen);
		Assert.False(over.IsShow);
		Assert.Equal(Vector3.zero, Actor.Instance.Position);
		EngineHost.RunFrames(12);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
	}
}
