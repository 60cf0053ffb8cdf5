using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A run's screens, from the start: the pre-game screens, the game screen's HUD, abilities and messages, pause and
// exit, save-me, the result screen and the node reward popup.
public class RunScreensFromStartTests : IDisposable
{
	// a golden rain left running keeps the coins' global type raised for later tests
	public void Dispose()
	{
		AbilityManager.Instance.StopAbilities();
		IAPManager.AnswersPaid = false;
		EngineHost.Quit();
	}

	// a start of a player past the first launch, with the gems earlier sessions left
	static void StartOnMap(int gems = 0, Action saved = null)
	{
		TestScene.StartOnMap(() =>
		{
			Profile.Instance.Gems = gems;
			if (saved != null) saved();
		});
		TestScene.Play("frames 5");
	}

	// Challenge through the pre-game screen into the game screen, stepping aside from the track's first trap (or not)
	static void PlayChallenge(int gems = 0, Action saved = null, bool aside = true)
	{
		StartOnMap(gems, saved);
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		Assert.Equal(UIScreens.PreGameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(Profile.Instance.Coins.ToString(), Label("UIManager/PreGameUI/Coins"));
		TestScene.Play("frames 130");
		if (aside) TestScene.Play("swipe left");
	}

	static void RunUntil(Func<bool> done, int frames = 2000)
	{
		for (int i = 0; i < frames && !done(); i += 5) TestScene.Play("frames 5");
		Assert.True(done());
	}

	// the run goes on until its next fatal hit opens the save-me popup
	static void RunToSaveMe()
	{
		RunUntil(() => Actor.Instance.isFullCollided);
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.SecondChancePopup, 300);
		TestScene.Play("frames 5");
	}

	static string Label(string path)
	{
		return Program.Find(path).GetComponent<Text>().text;
	}

	// a pickup of the level's, collected as the runner's colliders meet it
	static void Collect(string bonus)
	{
		GameObject pickup = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Level/Components/" + bonus));
		pickup.GetComponent<BonusBase>().OnTriggerEntered(pickup.GetComponentInChildren<Collider>(), Actor.Instance.rootColliders.GetComponentInChildren<Collider>());
	}

	[Fact]
	public void Play_OpensThePreGameScreen_ThenTheGameScreenWhoseCountersFollowTheRun()
	{
		PlayChallenge();
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.Equal(Profile.Instance.Gems.ToString(), Label("UIManager/GameUI/Gems/Counter"));

		RunUntil(() => Profile.Instance.CurrentCoins > 0);
		TestScene.Play("frames 40");
		Assert.Equal(Profile.Instance.CurrentCoins.ToString(), Label("UIManager/GameUI/Coins/Counter"));
		Assert.InRange(int.Parse(Label("UIManager/GameUI/Score/Counter")), 1, Profile.Instance.CurrentScore);
		Assert.Equal("X" + MultiplierManager.Instance.CurrentMultiplier, Label("UIManager/GameUI/Combo/Multiplier"));
	}

	[Fact]
	public void Lobby_ShowsTheNodesMission_ItsPlayGoesThroughItsBoostersAndThePreGameScreenIntoTheRun()
	{
		StartOnMap();
		Profile.Instance.Coins = 1000;
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node1/levelButton_XXXX");
		Assert.Equal(UIScreens.GameStarUI, UIManager.Instance.CurrentScreen.ID);
		Mission mission = MissionManager.Instance.CurrentMission;
		Assert.Equal(mission.TargetValues[2].ToString(), Label("UIManager/GameStarUI/Mission/Stars/Star3/Target"));
		Assert.Null(Program.Find("UIManager/GameStarUI/Mission/Tick"));
		Assert.Equal("Buddy Gun", Label("UIManager/GameStarUI/GunName"));
		Assert.Equal("icon_star_lobby_disabled", Program.Find("UIManager/GameStarUI/Mission/Stars/Star1").GetComponent<Image>().sprite.name);
		Assert.Equal("reward_coins", Program.Find("UIManager/GameStarUI/Mission/Reward").GetComponent<Image>().sprite.name);
		BoosterShopItem multiplier = BoosterManager.Instance.GetBoosterByType(BoosterType.BonusMultiplier);
		Assert.Equal(multiplier.Price.ToString(), Label("UIManager/GameStarUI/Boosters/BonusMultiplier/Price"));
		TestScene.Play("tap UIManager/GameStarUI/Boosters/BonusMultiplier/Button");
		Assert.True(multiplier.IsBoosterActivated);
		Assert.Equal(1000 - multiplier.Price, Profile.Instance.Coins);

		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		Assert.Equal(UIScreens.PreGameUI, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("frames 240");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameModeManager.GameMode.mark, GameModeManager.Instance.gameMode);
	}

	[Fact]
	public void ThirdRunsLobby_ShowsAGiftThatCanBeBought_ItsCloseReturnsToTheLobby()
	{
		// two runs of earlier sessions counted
		PlayChallenge(0, () => CustomPlayerPrefs.SetInt("buy.push.number", 2, true));
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		TestScene.Play("frames 500");
		TestScene.Play("tap UIManager/GameOverUI/Offers/Home");
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node1/levelButton_XXXX");
		TestScene.Play("frames 120");
		Assert.Equal(UIScreens.GiftPopup, UIManager.Instance.CurrentScreen.ID);
		Assert.True(Program.Find("UIManager/GiftPopup/GiftView/Gift-ExclusivePackage").GetComponent<GiftItem>().GDadas.CanBuy);
		Assert.Equal("Buy Now", Label("UIManager/GiftPopup/GiftView/Gift-ExclusivePackage/BuyButton/Label"));
		TestScene.Play("tap UIManager/GiftPopup/GiftView/Gift-ExclusivePackage/CloseButton");
		Assert.Equal(UIScreens.GameStarUI, UIManager.Instance.CurrentScreen.ID);
		Assert.False(UIManager.Get(UIScreens.GiftPopup).IsShow);
	}

	[Fact]
	public void ThirdRunsLobby_LeftAtOnceForTheRun_PushesNoGiftOverTheRun_TheNextLobbyStillCan()
	{
		StartOnMap(0, () => CustomPlayerPrefs.SetInt("buy.push.number", 3, true));
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node1/levelButton_XXXX");
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 300");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.False(UIManager.Get(UIScreens.GiftPopup).IsShow);
		Assert.Equal(3, CustomPlayerPrefs.GetInt("buy.push.number"));
	}

	[Fact]
	public void NodeMission_ItsLaneConditionCountsTheJumpsInTheMiddleLaneOnly()
	{
		StartOnMap(0, () =>
		{
			for (int node = 1; node <= 4; node++)
				Profile.Instance.MapData.SetNodeCompletedStarsForNodeNumber(1, node);
			Profile.Instance.MapData.SaveRewardCollectedInfo(new System.Collections.Generic.List<bool> { true, true, true, true });
			Profile.Instance.MapData.AvailableNode = 5;
			Profile.Instance.MapData.CurrentNode = 5;
		});
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node5/levelButton_XXXX");
		Mission mission = MissionManager.Instance.CurrentMission;
		Assert.Equal(0, Assert.IsType<MissionConditionTrack>(Assert.Single(mission.Conditions)).Track);
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 240");
		TestScene.Play("swipe up");
		Assert.Equal(1f, mission.CurrentValue);
		TestScene.Play("frames 30");
		TestScene.Play("swipe left");
		TestScene.Play("swipe up");
		Assert.Equal(1f, mission.CurrentValue);
		TestScene.Play("frames 30");
		TestScene.Play("swipe right");
		TestScene.Play("swipe up");
		Assert.Equal(2f, mission.CurrentValue);
	}

	[Fact]
	public void NodeMission_ItsLobbyConditionCountsTheObstaclesShotInTheLobby()
	{
		StartOnMap(0, () =>
		{
			Profile.Instance.MapData.SetNodeCompletedStarsForNodeNumber(1, 1);
			Profile.Instance.MapData.SetNodeCompletedStarsForNodeNumber(1, 2);
			Profile.Instance.MapData.SaveRewardCollectedInfo(new System.Collections.Generic.List<bool> { true, true });
			Profile.Instance.MapData.AvailableNode = 3;
			Profile.Instance.MapData.CurrentNode = 3;
		});
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node3/levelButton_XXXX");
		Mission mission = MissionManager.Instance.CurrentMission;
		Assert.Equal(DecorLocationType.Lobby, Assert.IsType<MIssionConditionCurrentDecor>(Assert.Single(mission.Conditions)).AreaType);
		Assert.EndsWith("obstacles in the lobby", Label("UIManager/GameStarUI/Mission/Description"));
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 240");
		RunUntil(() => LevelComponentObstacle.AllObstacles.Exists(o => o is Trap && o.ActualPosition.z < 20f), 300);
		TestScene.Play("tap UIManager/TouchButton");
		Assert.True(mission.CurrentValue >= 1f);
	}

	[Fact]
	public void NodeMission_ItsComboConditionKeepsTheRunsBestCombo()
	{
		StartOnMap(0, () =>
		{
			for (int node = 1; node <= 3; node++)
				Profile.Instance.MapData.SetNodeCompletedStarsForNodeNumber(1, node);
			Profile.Instance.MapData.SaveRewardCollectedInfo(new System.Collections.Generic.List<bool> { true, true, true });
			Profile.Instance.MapData.AvailableNode = 4;
			Profile.Instance.MapData.CurrentNode = 4;
		});
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node4/levelButton_XXXX");
		Mission mission = MissionManager.Instance.CurrentMission;
		Assert.IsType<MissionConditionMultiplayer>(Assert.Single(mission.Conditions));
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 240");
		for (int i = 0; i < 40 && MultiplierManager.Instance.Combo < 3; i++) TestScene.Play(i % 2 == 0 ? "tap UIManager/TouchButton" : "frames 10");
		Assert.Equal(3f, mission.CurrentValue);
		RunUntil(() => MultiplierManager.Instance.Combo == 0);
		Assert.Equal(3f, mission.CurrentValue);
		Assert.Equal(2, mission.EarnStars);
	}

	[Fact]
	public void Pickup_StartsItsAbility_WhoseHudTimerEmptiesAndHidesWithIt()
	{
		PlayChallenge();
		Assert.Null(Program.Find("UIManager/GameUI/AbilityTimers/Slot1/Magnet"));
		Collect("MagnetBonus");
		Assert.True(AbilityManager.Instance.MagnetAbility.IsActived);
		TestScene.Play("frames 1");
		Image fill = Program.Find("UIManager/GameUI/AbilityTimers/Slot1/Magnet/Fill").GetComponent<Image>();
		TestScene.Play("frames 150");
		Assert.InRange(fill.fillAmount, 0.4f, 0.8f);

		TestScene.Play("frames 300");
		Assert.False(AbilityManager.Instance.MagnetAbility.IsActived);
		Assert.Null(Program.Find("UIManager/GameUI/AbilityTimers/Slot1/Magnet"));
	}

	[Fact]
	public void GoldenRain_ACoinTakenDuringItGoesBackToThePoolAtItsOwnScale()
	{
		PlayChallenge();
		Collect("GoldenRainBonus");
		Coin coin = Coin.AllCoins[0];
		Assert.Equal(Vector3.one * AbilityManager.Instance.GoldenRainAbility.CoinScale, coin.anim.transform.localScale);
		coin.OnTriggerEntered(coin.GetComponentInChildren<Collider>(), Actor.Instance.rootColliders.GetComponentInChildren<Collider>());
		Assert.True(coin.IsInPool);
		Assert.Equal(Vector3.one, coin.anim.transform.localScale);
	}

	[Fact]
	public void InRunPurchase_GoldenRainOffersAMagnet_BuyingItWithGemsStartsTheMagnet()
	{
		PlayChallenge(10);
		Collect("GoldenRainBonus");
		TestScene.Play("frames 1");
		Assert.Equal(InGamePurchaseType.Magnet, TestScene.Get<InGamePurchaseType>(Program.Find("UIManager/GameUI/BuyButton").GetComponent<GamePurchaseButton>(), "currentPurchaseType"));
		Assert.False(AbilityManager.Instance.MagnetAbility.IsActived);
		TestScene.Play("tap UIManager/GameUI/BuyButton/Offset/Buy");
		Assert.True(AbilityManager.Instance.MagnetAbility.IsActived);
		Assert.Equal(10 - TextParserManager.Instance.GetPriceTierByKey("price.buymagnet").CurrencyAmoount, Profile.Instance.Gems);
	}

	[Fact]
	public void LetterPickup_ShowsTheDailyBonusMessage_UntilItsTimeIsUp()
	{
		PlayChallenge();
		Collect("LetterBonus");
		TestScene.Play("frames 2");
		Assert.Equal(LocalisationManager.Instance.GetTextByKey("gui.hud.dailyBonus"), Label("UIManager/GameUI/Messages/DailyBonusMessage/Title"));

		TestScene.Play("frames 200");
		Assert.Null(Program.Find("UIManager/GameUI/Messages/DailyBonusMessage"));
	}

	[Fact]
	public void Pause_OpensThePausePopup_DoneResumes_QuitAsksThenEndsTheRun_HomeReturnsToTheMap()
	{
		PlayChallenge();
		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		Assert.Equal(UIScreens.TaskPausePopup, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);
		TestScene.Play("tap UIManager/TaskPausePopup/DoneButton");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);
		Assert.Contains(new[] { "3", "2", "1" }, digit => Program.Find("UIManager/GameUI/EpicTitles/RunShootDestroy/" + digit) != null);
		RunUntil(() => GameStateMachine.Instance.CurrentState == GameState.IsRunning, 150);
		Assert.NotNull(Program.Find("UIManager/GameUI/EpicTitles/RunShootDestroy/Title"));

		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		TestScene.Play("tap UIManager/TaskPausePopup/QuitButton");
		Assert.Equal(UIScreens.ExitToMapPopup, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("tap UIManager/ExitToMapPopup/CloseButton");
		Assert.Equal(UIScreens.TaskPausePopup, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("tap UIManager/TaskPausePopup/QuitButton");
		TestScene.Play("tap UIManager/ExitToMapPopup/ExitButton");
		// the session's free energy gift shows over the first result screen
		Assert.Equal(UIScreens.GiftRewardScreenUI, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("frames 500");
		Assert.Equal(UIScreens.GameOverUI, UIManager.Instance.CurrentScreen.ID);
		Assert.False(UIManager.Get(UIScreens.GameUI).IsShow);
		TestScene.Play("tap UIManager/GameOverUI/Offers/Home");
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);
	}

	[Fact]
	public void PausedTasksUpdate_PaidThroughAMiniBankClosedTwiceBefore_ChangesTheTaskOnceForOnePrice()
	{
		PlayChallenge(0, () => Profile.Instance.Coins = 0);
		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		TestScene.Play("tap UIManager/TaskPausePopup/Tasks/Task1/Update");
		Assert.Equal("200", Label("UIManager/TaskPausePopup/Tasks/Task1/Update/Price/Label"));
		for (int closed = 0; closed < 2; closed++)
		{
			TestScene.Play("tap UIManager/TaskPausePopup/Tasks/Task1/Update");
			Assert.Equal(UIScreens.MiniBankPopup, UIManager.Instance.CurrentScreen.ID);
			TestScene.Play("tap UIManager/MiniBankPopup/MainPanel/CloseButton");
		}
		TestScene.Play("tap UIManager/TaskPausePopup/Tasks/Task1/Update");
		IAPManager.AnswersPaid = true;
		TestScene.Play("tap UIManager/MiniBankPopup/MainPanel/Item/BuyButton");
		Assert.Equal(800, Profile.Instance.Coins);
		Assert.Equal("500", Label("UIManager/TaskPausePopup/Tasks/Task1/Update/Price/Label"));
	}

	[Fact]
	public void TheFreeEnergyGiftClosingOverTheResultScreen_LeavesTheRunCountedAndItsCoinsCreditedOnce()
	{
		PlayChallenge();
		RunUntil(() => Profile.Instance.CurrentCoins > 0);
		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		int wallet = Profile.Instance.Coins, runs = Profile.Instance.TotalRunSessions, coins = Profile.Instance.CurrentCoins;
		int reward = coins + Mathf.CeilToInt(coins * Profile.Instance.CoinNodeBonus);
		TestScene.Play("tap UIManager/TaskPausePopup/QuitButton");
		TestScene.Play("tap UIManager/ExitToMapPopup/ExitButton");
		Assert.Equal(UIScreens.GiftRewardScreenUI, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("frames 500");
		Assert.Equal(UIScreens.GameOverUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(wallet + reward, Profile.Instance.Coins);
		Assert.Equal(runs + 1, Profile.Instance.TotalRunSessions);
	}

	[Fact]
	public void Background_PausesTheRunInThePausePopup_ItStaysPausedBackInTheForeground()
	{
		PlayChallenge();
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		TestScene.Play("background");
		Assert.Equal(UIScreens.TaskPausePopup, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);
		float z = Actor.Instance.PassedDistance;
		TestScene.Play("foreground");
		Assert.Equal(UIScreens.TaskPausePopup, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(z, Actor.Instance.PassedDistance);
	}

	[Fact]
	public void FatalHit_OpensSaveMe_AFreeReviveAndThenAnAffordableGemReviveResumeTheRun()
	{
		PlayChallenge(10);
		RunToSaveMe();
		Assert.Equal(LocalisationManager.Instance.GetTextByKey("gui.popup.secondchance.reviveforfree"), Label("UIManager/SecondChancePopup/Revive/Price/Label"));
		TestScene.Play("tap UIManager/SecondChancePopup/Revive");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.False(Actor.Instance.isFullCollided);

		RunToSaveMe();
		int price = ResurrectionManager.Instance.CurrentUseCost;
		Assert.Equal(price.ToString(), Label("UIManager/SecondChancePopup/Revive/Price/Label"));
		TestScene.Play("tap UIManager/SecondChancePopup/Revive");
		Assert.Equal(10 - price, Profile.Instance.Gems);
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.False(Actor.Instance.isFullCollided);
	}

	[Fact]
	public void ResultScreen_ItsSceneScrollsTheRunsDecorBehindTheBuddy_RecyclingItsChunks_ItsCameraFramesTheBuddy()
	{
		// the first trap ends the run: a death with the default scene
		PlayChallenge(aside: false);
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		DecorChunksScroller scroller = BuddyGameOverRenderControl.Instance.ChunksScroller;
		Assert.True(scroller.IsActivated);
		Chunk[] chunks = scroller.GetComponentsInChildren<Chunk>();
		Assert.Equal(3, chunks.Length);
		float x = chunks[0].transform.position.x;
		TestScene.Play("frames 30");
		Assert.Equal(x - scroller.ScrollSpeed, chunks[0].transform.position.x, 1);
		Vector3 buddy = BuddyGameOverRenderControl.Instance.renderCamera.WorldToViewportPoint(Actor.Instance.RigController.CurrentRig.transform.position + Vector3.up);
		Assert.True(buddy.z > 0f && buddy.x > 0f && buddy.x < 1f && buddy.y > 0f && buddy.y < 1f);

		// past two chunks' length the ones behind have come round to the front
		TestScene.Play("frames 1200");
		Assert.All(scroller.GetComponentsInChildren<Chunk>(), chunk => Assert.InRange(chunk.transform.position.x, -2f * chunk.ChunkSize, chunk.ChunkSize));
	}

	[Fact]
	public void SaveMeLeftToCloseEndsTheRun_TheResultScreenShowsAndSavesItsScoreAndCoins_NextReplays()
	{
		// the first trap ends the run: a death with the default scene
		PlayChallenge(aside: false);
		RunToSaveMe();
		int score = Profile.Instance.CurrentScore, coins = Profile.Instance.CurrentCoins, wallet = Profile.Instance.Coins;
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		Assert.False(UIManager.Get(UIScreens.SecondChancePopup).IsShow);
		Assert.Equal(score.ToString(), Label("UIManager/GameOverUI/Score/Value"));
		Assert.Equal(score, Profile.Instance.TopScore);
		Assert.Equal(score, Profile.Instance.MapData.GetScoreForNode(Profile.Instance.CurrentNode));
		int reward = coins + Mathf.CeilToInt(coins * Profile.Instance.CoinNodeBonus);
		Assert.Equal(reward.ToString(), ((GameOverUI)UIManager.Get(UIScreens.GameOverUI)).CoinsRewardBlue.text);
		Assert.Equal(wallet + reward, Profile.Instance.Coins);
		Assert.NotNull(BuddyGameOverRenderControl.Instance.GetComponentInChildren<ResultScenes.DefaultResultScene>());

		float energy = EnergyManager.Instance.EnergyAmount;
		TestScene.Play("tap UIManager/GameOverUI/Offers/Next");
		Assert.Equal(UIScreens.PreGameChallgeReplayUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(energy - EnergyManager.Instance.EnergyAmountForPlay, EnergyManager.Instance.EnergyAmount);
		TestScene.Play("frames 150");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
	}

	[Fact]
	public void ARunBeatingAnEarlierTopScore_EndsInTheNewHighscoreScene_TheCameraAndDecorChunksPlacedAsItSays()
	{
		PlayChallenge(0, () => Profile.Instance.TopScore = 1);
		ResultScenes.BaseResultScene scene = BuddyGameOverRenderControl.Instance.GetComponentInChildren<ResultScenes.NewHighScoreResultSceneCondition>().ResultScene;
		// the placement a scene's prefab holds
		TestScene.Set(scene, "cameraPosition", new Vector3(0f, 2f, -6f));
		TestScene.Set(scene, "chunkPosition", new Vector3(0f, 0f, 40f));
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		Assert.True(scene.transform.Find("View").gameObject.activeSelf);
		Assert.Equal(new Vector3(0f, 2f, -6f), BuddyGameOverRenderControl.Instance.renderCamera.transform.localPosition);
		Assert.Equal(new Vector3(0f, 0f, 40f), BuddyGameOverRenderControl.Instance.ChunksScroller.transform.localPosition);
	}

	// a Challenge run whose runner meets a level piece placed ahead in its lane, left to end in the result screen
	static ResultScenes.BaseResultScene DieOn(string component)
	{
		StartOnMap();
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		TestScene.Play("frames 130");
		Chunk chunk = GameLayerController.Instance.floorChunkSpawner.SpawnedChunks.Find(c => c.CachedTransform.position.z > 0f);
		GameObject piece = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Level/Components/" + component), chunk.CachedTransform);
		piece.transform.position = new Vector3(0f, 0f, 20f);
		LevelComponentObstacle obstacle = piece.GetComponent<LevelComponentObstacle>();
		obstacle.OnCreateFromPool();
		obstacle.UpdateView();
		RunToSaveMe();
		Assert.Same(obstacle, Actor.Instance.lastCollided);
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		return BuddyGameOverRenderControl.Instance.GetComponentInChildren<ResultScenes.BaseResultScene>();
	}

	[Fact]
	public void ADeathOnASaw_EndsInTheSawDeathScene_TheBuddysLegsCutOff()
	{
		Assert.Equal(ResultSceneType.SawDeath, DieOn("BuzzSawLow").ResultSceneType);
		BuddyRig rig = Actor.Instance.RigController.CurrentRig;
		Assert.True(rig.transform.Find("BuddyLegs/Legs").gameObject.activeSelf);
		Assert.True(rig.GetComponentInChildren<BuddyTorsoFx>().GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void WinningAZonesLastNode_EndsInItsBossFightScene()
	{
		StartOnMap(10000, () =>
		{
			for (int node = 1; node <= 5; node++)
				Profile.Instance.MapData.SetNodeCompletedStarsForNodeNumber(1, node);
			Profile.Instance.MapData.SaveRewardCollectedInfo(new System.Collections.Generic.List<bool> { true, true, true, true, true });
			Profile.Instance.MapData.AvailableNode = 6;
			Profile.Instance.MapData.CurrentNode = 6;
		});
		TestScene.Play("frames 55");
		TestScene.Play("drag GUIMapLevelsControllerNew/WorldMap/MapScroll down");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node6/levelButton_XXXX");
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 240");
		// the first zone's boss mission counts line switches: the runner dodges from side to side, revived when hit
		Mission mission = MissionManager.Instance.CurrentMission;
		for (int swipes = 0; !mission.IsComplete && swipes < 100; swipes++)
		{
			if (UIManager.Instance.CurrentScreen.ID == UIScreens.SecondChancePopup) TestScene.Play("tap UIManager/SecondChancePopup/Revive");
			TestScene.Play(swipes % 2 == 0 ? "swipe left" : "swipe right");
		}
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 3000);
		Assert.Equal(ResultSceneType.BossfightSuperBuddy, BuddyGameOverRenderControl.Instance.GetComponentInChildren<ResultScenes.BossFightResultScene>().ResultSceneType);
		// home resets the boss mission, so a replay of the node counts its events again
		Assert.True(mission.IsComplete);
		TestScene.Play("frames 500");
		TestScene.Play("tap UIManager/GameOverUI/Offers/Home");
		Assert.False(mission.IsComplete);
	}

	[Fact]
	public void ASecondChallengeFromTheMap_EndsInItsResultScreenShown()
	{
		PlayChallenge();
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		TestScene.Play("frames 500");
		TestScene.Play("tap UIManager/GameOverUI/Offers/Home");
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		TestScene.Play("frames 130");
		TestScene.Play("swipe left");
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		Assert.True(UIManager.Get(UIScreens.GameOverUI).IsShow);
		Assert.NotNull(Program.Find("UIManager/GameOverUI/Offers/Home"));
	}

	[Fact]
	public void CompletedAchievement_GetOpensTheRewardPopup_WhoseButtonGivesTheReward_OnceAcrossStarts()
	{
		StartOnMap();
		Achievement achievement = MissionManager.Instance.achievements[0];
		achievement.AttachedMission.IsComplete = true;
		int coins = Profile.Instance.Coins;
		TestScene.Play("tap UIManager/MapUI/MapButtons/AchievementButton");
		TestScene.Play("tap UIManager/AchievementsPopup/Scroll/Content/" + Program.Find("UIManager/AchievementsPopup/Scroll/Content").transform.GetChild(0).name + "/GetButton");
		Assert.Equal(UIScreens.NodeRewardPopup, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal("+ " + achievement.Reward, Label("UIManager/NodeRewardPopup/Reward/Label"));

		TestScene.Play("tap UIManager/NodeRewardPopup/GetButton");
		Assert.Equal(UIScreens.AchievementsPopup, UIManager.Instance.CurrentScreen.ID);
		Assert.True(achievement.IsReward);
		Assert.Equal(coins + achievement.Reward, Profile.Instance.Coins);

		TestScene.Restart();
		TestScene.Play("tap UIManager/MapUI/MapButtons/AchievementButton");
		Assert.False(Program.Find("UIManager/AchievementsPopup/Scroll/Content").transform.GetChild(0).Find("GetButton").gameObject.activeSelf);
	}

	[Fact]
	public void TheResultScreen_AsksTheOfferManagerForItsOffer()
	{
		PlayChallenge();
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 900);
		TestScene.Play("frames 5");
		Assert.NotNull(OfferManager.Instance.CurrentOffer);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(25)]
	public void ARunEndingAtAListedSuccessfulRun_AsksForARating_YesWritesTheReview(int successfulRuns)
	{
		PlayChallenge(0, () => CustomPlayerPrefs.SetInt("successfulRuns", successfulRuns, true));
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.DialogPopup, 900);
		Assert.Equal(LocalisationManager.Instance.GetTextByKey("gui.rateme.text"), Label("UIManager/DialogPopup/Content"));
		Assert.False(RateMeManager.Instance.IsReviewWrited);
		TestScene.Play("tap UIManager/DialogPopup/YesButton");
		Assert.True(RateMeManager.Instance.IsReviewWrited);
		TestScene.Play("frames 500");
		Assert.Equal(UIScreens.GameOverUI, UIManager.Instance.CurrentScreen.ID);
	}

	[Fact]
	public void PassedNodesRun_TheResultScreenTakesAPicture_TheNextResultScreenOffersToShareIt()
	{
		// a new program holds no picture of an earlier test's
		proCore.lastScreenShotTexture = null;
		StartOnMap(0, () =>
		{
			Profile.Instance.MapData.SetNodeCompletedStarsForNodeNumber(3, 1);
			Profile.Instance.MapData.SaveRewardCollectedInfo(new System.Collections.Generic.List<bool> { true });
			Profile.Instance.MapData.AvailableNode = 2;
		});
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node1/levelButton_XXXX");
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 240");
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		TestScene.Play("frames 500");
		Assert.True(DRAROLIXScreenShotManager.Instance.HasCapturePicture());
		Assert.Equal(UIScreens.GameOverUI, UIManager.Instance.CurrentScreen.ID);

		TestScene.Play("tap UIManager/GameOverUI/Buttons/Replay");
		TestScene.Play("frames 240");
		RunToSaveMe();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		TestScene.Play("frames 60");
		Assert.Equal(UIScreens.SharePicturePopup, UIManager.Instance.CurrentScreen.ID);
	}

	[Fact]
	public void NodeRun_RevivedUntilItsFirstStar_TheResultLightsTheStarAndSavesIt_ReplayPlaysTheNodeAgain()
	{
		StartOnMap(100);
		TestScene.Play("frames 55");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node1/levelButton_XXXX");
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 240");
		TestScene.Play("swipe left");
		Mission mission = MissionManager.Instance.CurrentMission;
		for (RunToSaveMe(); mission.CurrentEarnStars == 0; RunToSaveMe())
			TestScene.Play("tap UIManager/SecondChancePopup/Revive");
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 600);
		TestScene.Play("frames 30");
		OverStarUI stars = Program.Find("UIManager/GameOverUI/Stars").GetComponent<OverStarUI>();
		Assert.Same(stars.LightStar[0], stars.StarGroup[0].GetComponent<Image>().sprite);
		Assert.Same(stars.DarkStar[1], stars.StarGroup[1].GetComponent<Image>().sprite);
		Assert.NotNull(stars.StarGroup[0].GetComponentInChildren<GUIResultOneStarEffectControl>());
		Assert.Equal(1, Profile.Instance.MapData.GetNodeCompletedStarsForNode(1, null));

		TestScene.Play("tap UIManager/GameOverUI/Buttons/Replay");
		Assert.Equal(UIScreens.PreGameUI, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("frames 240");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
	}
}

