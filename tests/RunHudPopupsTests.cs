using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunHudPopupsTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static void Fire(Type type, string name)
	{
		((Action)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
	}

	internal static Mission NewMission(string eventType)
	{
		string logic = "\"{\"\"eventType\"\":\"\"" + eventType + "\"\",\"\"icon\"\":\"\"MTRP\"\",\"\"tv\"\":[10,20,30],\"\"ct\"\":[\"\"Any\"\"],\"\"dct\"\":[],\"\"de\"\":[],\"\"c\"\":{}}\"\n";
		TestScene.Set(TextParserManager.Instance, "missionLogicData", new TextAsset("mission_test," + logic));
		TestScene.Set(TextParserManager.Instance, "missionsLogic", null);
		Mission mission = null;
		EngineHost.Build(() =>
		{
			GameObject node = new GameObject("Mission");
			node.AddComponent<MissionDataContainer>();
			mission = node.AddComponent<Mission>();
			TestScene.Set(mission, "description", "mission_test");
		});
		return mission;
	}

	internal static tk2dUIItem Button(GameObject parent, string name)
	{
		tk2dUIItem item = new GameObject(name).AddComponent<tk2dUIItem>();
		item.transform.parent = parent.transform;
		return item;
	}

	[Fact]
	public void Outfit_RunStartTakesTheProfilesOutfitAndTellsItsListeners_UnknownOutfitFallsBackToBuddyGun()
	{
		RunObstaclesTests.Game();
		OutfitViewController outfits = OutfitViewController.Instance;
		HeroOutfit buddy = outfits.HeroOutfits[0];
		HeroOutfit rifle = null;
		EngineHost.Build(() =>
		{
			rifle = new GameObject("Rifle").AddComponent<HeroOutfit>();
			rifle.outfitId = OutfitID.Rifle;
		});
		TestScene.Set(outfits, "heroOutfits", new[] { buddy, rifle });
		Assert.Same(buddy, outfits.CurrentOutfit);
		List<OutfitID> changed = new List<OutfitID>();
		List<HeroOutfit> heroes = new List<HeroOutfit>();
		OutfitViewController.OnOutfitChanged += changed.Add;
		OutfitViewController.OnHeroOutfitChanged += heroes.Add;

		Profile.Instance.SetCurrentOutfitID(OutfitID.Rifle);
		Fire(typeof(Actor), "RunStartedEvent");
		Assert.Equal(OutfitID.Rifle, outfits.CurrentOutfitID);
		Assert.Equal(OutfitID.Rifle, outfits.ResultScreenGunID);
		Assert.Same(rifle, outfits.CurrentOutfit);
		Assert.Equal(new List<OutfitID> { OutfitID.Rifle }, changed);
		Assert.Contains(rifle, heroes);

		Fire(typeof(Actor), "RunStartedEvent");
		Assert.Single(changed);
		Assert.Same(buddy, outfits.GetHeroOutfitByID(OutfitID.Stick));
	}

	[Fact]
	public void FlippedView_ShowsTheMirroredChildOnlyWhenItsComponentCoversTheLeftTrack()
	{
		Actor actor = RunObstaclesTests.Game();
		actor.trackWidth = 3f;
		foreach (float x in new[] { -actor.trackWidth, actor.trackWidth })
		{
			GameObject normal = null, flipped = null;
			EngineHost.Build(() =>
			{
				GameObject go = new GameObject("Trap");
				go.transform.position = new Vector3(x, 0f, 30f);
				go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
				go.AddComponent<Trap>();
				GameObject view = new GameObject("View");
				view.transform.SetParent(go.transform, false);
				normal = new GameObject("Normal");
				flipped = new GameObject("Flipped");
				normal.transform.parent = flipped.transform.parent = view.transform;
				view.SetActive(false);
				FlippedLevelComponentView flip = view.AddComponent<FlippedLevelComponentView>();
				TestScene.Set(flip, "normalView", normal);
				TestScene.Set(flip, "flippedView", flipped);
				view.SetActive(true);
			});
			Assert.Equal(x > 0f, normal.activeSelf);
			Assert.Equal(x < 0f, flipped.activeSelf);
		}
	}

	[Fact]
	public void ForceUpgradePopup_NamesTheGun_SelectResetsTheResultScreenCountAndHides_CloseRaisesIt()
	{
		RunObstaclesTests.Game();
		GUIForceUpgradePerkPopup popup = null;
		tk2dUIItem select = null, close = null;
		tk2dTextMesh description = null;
		EngineHost.Build(() =>
		{
			new GameObject("SRPopupTouchBlocker").AddComponent<SRPopupTouchBlocker>();
			GameObject go = new GameObject("ForceUpgradePopup");
			go.SetActive(false);
			popup = go.AddComponent<GUIForceUpgradePerkPopup>();
			description = new GameObject("Description").AddComponent<tk2dTextMesh>();
			GUICustomizableButton button = new GameObject("Select").AddComponent<GUICustomizableButton>();
			select = Button(button.gameObject, "Button");
			TestScene.Set(button, "button", select);
			TestScene.Set(button, "labelTextMesh", new GameObject("Label").AddComponent<tk2dTextMesh>());
			close = Button(go, "Close");
			TestScene.Set(popup, "description", description);
			TestScene.Set(popup, "selectButton", button);
			TestScene.Set(popup, "closeButton", close);
			popup.GunID = GunID.BuddyGun;
		});
		Gun gun = GunViewController.Instance.GetGunByID(GunID.BuddyGun);

		popup.Show();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Contains(LocalisationManager.Instance.GetTextByKey(gun.GunName), description.text);
		Assert.Equal(gun.PopupIconName, TestScene.Get<string>(popup, "iconToPreloadName"));
		int least = GUIResultScreenControl.GameOverOpenedTimes;

		close.SimulateClick();
		EngineHost.RunFrames(15);
		Assert.Equal(least + 1, GUIResultScreenControl.GameOverOpenedTimes);
		Assert.False(popup.gameObject.activeSelf);

		popup.Show();
		select.SimulateClick();
		EngineHost.RunFrames(15);
		Assert.Equal(least, GUIResultScreenControl.GameOverOpenedTimes);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void FingerHint_ShownAtTheSecondMapHintWhenTheFirstPerkIsAffordable_AnUpgradeHidesIt_AnUpgradedGunEndsTheFlow()
	{
		RunObstaclesTests.Game();
		GUIFingerControl finger = null;
		TweenPosition tween = null;
		EngineHost.Build(() =>
		{
			finger = new GameObject("Finger").AddComponent<GUIFingerControl>();
			tween = new GameObject("FingerTween").AddComponent<TweenPosition>();
			tween.transform.parent = finger.transform;
			TestScene.Set(finger, "fingerTween", tween);
		});
		ShootingGun gun = GunViewController.Instance.CurrentWeapon;
		gun.Level = 0;
		PerkImplementation perk = gun.GetPerkByGunLevel(0);
		Assert.Equal(InGameCurrencyType.Coins, perk.Currency);
		Profile.Instance.FirstLaunchState = FirstLaunchStates.MapSecondHint;

		Profile.Instance.Coins = perk.Price;
		finger.Show(null);
		Assert.False(tween.gameObject.activeSelf);

		Profile.Instance.Coins = perk.Price + 1;
		finger.Show(null);
		Assert.True(tween.gameObject.activeSelf);
		Assert.Equal(FirstLaunchStates.MapSecondHint, Profile.Instance.FirstLaunchState);

		Assert.True(gun.TryToUpgradeLevel());
		Assert.False(tween.gameObject.activeSelf);
		finger.Show(null);
		Assert.False(tween.gameObject.activeSelf);
		Assert.Equal(FirstLaunchStates.FullyComplete, Profile.Instance.FirstLaunchState);
	}

	static GUIDynamicCounter Counter(string name, out tk2dTextMesh label)
	{
		GUIDynamicCounter counter = new GameObject(name).AddComponent<GUIDynamicCounter>();
		label = new GameObject(name + "Label").AddComponent<tk2dTextMesh>();
		TestScene.Set(counter, "counterLabel", label);
		TestScene.Set(counter, "countDuration", 0.2f);
		return counter;
	}

	static TweenScale Bounce(string name)
	{
		TweenScale bounce = new GameObject(name).AddComponent<TweenScale>();
		bounce.beginScale = Vector3.one * 2f;
		bounce.duration = 0.2f;
		bounce.enabled = false;
		return bounce;
	}

	class RunShootDestroySequence : GUIEpicSequence
	{
		public int runs;

		public override void Run(bool ignoreGameState = false)
		{
			runs++;
		}
	}

	[Fact]
	public void Pause_OnlyWhileRunning_FreezesShowsTheShotAndMutes_ResumeCountsDownOnAMissionRunElseResumesAtOnce()
	{
		Actor actor = RunObstaclesTests.Game();
		TestScene.Set(MissionManager.Instance, "currentMission", null);
		GUIPauseControl pause = null;
		RunShootDestroySequence countdown = null;
		MusicManager music = null;
		EngineHost.Build(() =>
		{
			pause = new GameObject("GUIPauseControl").AddComponent<GUIPauseControl>();
			new GameObject("ScreenShotManager").AddComponent<ScreenShotManager>();
			music = new GameObject("MusicManager").AddComponent<MusicManager>();
			GameObject epics = new GameObject("EpicTitlesContainer");
			epics.SetActive(false);
			countdown = new GameObject("RunShootDestroy").AddComponent<RunShootDestroySequence>();
			countdown.transform.parent = epics.transform;
			TestScene.Set(countdown, "epicTitleId", EpicTitleId.RunShootDestroy);
			epics.AddComponent<EpicTitlesContainer>();
			epics.SetActive(true);
		});
		pause.PauseGame();
		Assert.NotEqual(GameState.IsPaused, GameStateMachine.Instance.CurrentState);

		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		pause.PauseGame();
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);
		Assert.True(TestScene.Get<bool>(music, "isMutedByPausePopUp"));
		EngineHost.RunFrames(2);
		Assert.True(ScreenShotManager.Instance.isVisible);

		pause.ResumeGame();
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.False(ScreenShotManager.Instance.isVisible);
		Assert.Equal(0, countdown.runs);

		Mission mission = NewMission("Collect");
		TestScene.Set(MissionManager.Instance, "currentMission", mission);
		pause.SetNeedCountdown();
		pause.PauseGame();
		pause.ResumeGame();
		Assert.Equal(1, countdown.runs);
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);

		TestScene.Set(actor, "isFullCollided", true);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		pause.PauseGame();
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
	}

	[Fact]
	public void CurrencyBars_EnergyLabelsShowCurrentOverMax_BarsCountToTheNewEnergyAndGems()
	{
		RunObstaclesTests.Game();
		tk2dTextMesh current = null, max = null, energy = null, gems = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("EnergyCounter");
			go.SetActive(false);
			GUIEnergyCounter counter = go.AddComponent<GUIEnergyCounter>();
			TestScene.Set(counter, "currentValeLabel", current = new GameObject("Current").AddComponent<tk2dTextMesh>());
			TestScene.Set(counter, "maxValeLabel", max = new GameObject("Max").AddComponent<tk2dTextMesh>());
			go.SetActive(true);
			GameObject energyBar = new GameObject("EnergyBar");
			energyBar.SetActive(false);
			TestScene.Set(energyBar.AddComponent<GUIEnergyInfoBar>(), "counter", Counter("EnergyCounter", out energy));
			GameObject gemsBar = new GameObject("GemsBar");
			gemsBar.SetActive(false);
			TestScene.Set(gemsBar.AddComponent<GUIGemsInfoBar>(), "counter", Counter("GemsCounter", out gems));
			energyBar.SetActive(true);
			gemsBar.SetActive(true);
		});
		EnergyManager energyManager = EnergyManager.Instance;
		int full = Mathf.FloorToInt(energyManager.EnergyFullAmount);
		Assert.True(full > 2);
		Assert.Equal(full.ToString(), current.text);
		Assert.Equal("/" + full, max.text);

		energyManager.SubEnergyAmount(2);
		Profile.Instance.Gems = 25;
		Assert.Equal((full - 2).ToString(), current.text);
		Assert.Equal("/" + full, max.text);
		EngineHost.RunFrames(40);
		Assert.Equal((full - 2).ToString(), energy.text);
		Assert.Equal("25", gems.text);

		BoosterShopItem booster = BoosterManager.Instance.GetBoosterByType(BoosterType.Energy);
		booster.BoosterLevel = 1;
		Assert.Equal("/" + booster.CurrentBoostValue, max.text);
	}

	[Fact]
	public void FinishFloor_TheRunnersBottomLandingOnAPlatformCountsOncePerEnable()
	{
		RunObstaclesTests.Game();
		Mission mission = NewMission("LandOn");
		TestScene.Set(MissionManager.Instance, "currentMission", mission);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		Floor platform = null, zero = null;
		EngineHost.Build(() =>
		{
			platform = new GameObject("Platform").AddComponent<Floor>();
			zero = new GameObject("ZeroFloor").AddComponent<Floor>();
			zero.type = Floor.FloorType.ZeroFloor;
		});
		GameObject bottom = new GameObject("Bottom"), body = new GameObject("Body");
		bottom.tag = body.tag = Tags.PlayerTag;
		Collider bottomCollider = bottom.AddComponent<BoxCollider>(), bodyCollider = body.AddComponent<BoxCollider>();

		platform.OnTriggerEnter(bodyCollider);
		zero.OnTriggerEnter(bottomCollider);
		Assert.Equal(0f, mission.CurrentValue);
		platform.OnTriggerEnter(bottomCollider);
		platform.OnTriggerEnter(bottomCollider);
		Assert.Equal(1f, mission.CurrentValue);
		platform.gameObject.SetActive(false);
		platform.gameObject.SetActive(true);
		platform.OnTriggerEnter(bottomCollider);
		Assert.Equal(2f, mission.CurrentValue);
	}

	[Fact]
	public void Opponent_NotSignedInTheRunStartsWithNoOneAhead_ShowsHighScore()
	{
		TestScene.New();
		GUIOpponentControl opponent = null;
		tk2dTextMesh score = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Opponent");
			go.SetActive(false);
			opponent = go.AddComponent<GUIOpponentControl>();
			TestScene.Set(opponent, "scoreText", score = new GameObject("Score").AddComponent<tk2dTextMesh>());
			MeshRenderer avatar = new GameObject("Avatar").AddComponent<MeshRenderer>();
			avatar.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
			TestScene.Set(opponent, "avatarRenderer", avatar);
			TestScene.Set(opponent, "scoreTweenScale", Bounce("ScoreTween"));
			TestScene.Set(opponent, "avatarTweenScale", Bounce("AvatarTween"));
			TestScene.Set(opponent, "changeBounce", Bounce("ChangeBounce"));
			TestScene.Set(opponent, "scaleDuration", 0.25f);
			go.SetActive(true);
		});
		int changes = 0;
		GUIOpponentControl.OnOpponentChanged += user => changes++;

		Fire(typeof(Actor), "InitRunEvent");
		Assert.Null(opponent.CurrentOpponent);
		Assert.Equal("HIGH SCORE", score.text);
		Assert.Equal(1, changes);
	}
}
