using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A run's screens, from the start: the map's Challenge, the pre-game screen, the game screen's HUD and abilities,
// pause and exit, the result screen.
public class RunScreensFromStartTests : System.IDisposable
{
	// a golden rain left running keeps the coins' global type raised for later tests
	public void Dispose()
	{
		AbilityManager.Instance.StopAbilities();
		EngineHost.Quit();
	}

	// on the map, the first gun owned (until the run issue joins it), Challenge played through the pre-game screen
	static void PlayChallenge()
	{
		TestScene.StartOnMap();
		CustomPlayerPrefs.SetInt("gun.level.BuddyGun", 0, true);
		TestScene.Play("frames 5");
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		Assert.Equal(UIScreens.PreGameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(Profile.Instance.Coins.ToString(), Label("UIManager/PreGameUI/Coins"));
		TestScene.Play("frames 240");
		TestScene.Play("swipe left");
	}

	static string Label(string path)
	{
		return Program.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void Play_OpensThePreGameScreen_ThenTheGameScreenWhoseCountersFollowTheRun()
	{
		PlayChallenge();
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.Equal(Profile.Instance.Gems.ToString(), Label("UIManager/GameUI/Gems/Counter"));

		Profile.Instance.CurrentCoins = 12;
		TestScene.Play("frames 40");
		Assert.Equal("12", Label("UIManager/GameUI/Coins/Counter"));
		Assert.InRange(int.Parse(Label("UIManager/GameUI/Score/Counter")), 1, Profile.Instance.CurrentScore);
	}

	[Fact]
	public void Pickup_StartsItsAbility_WhoseHudTimerEmptiesAndHidesWithIt()
	{
		PlayChallenge();
		Assert.Null(Program.Find("UIManager/GameUI/AbilityTimers/Slot1/Magnet"));
		Collect(AbilityType.Magnet);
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
	public void Pause_OpensThePausePopup_DoneResumes_QuitAsksThenEndsTheRun_HomeReturnsToTheMap()
	{
		PlayChallenge();
		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		Assert.Equal(UIScreens.TaskPausePopup, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);
		TestScene.Play("tap UIManager/TaskPausePopup/DoneButton");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);

		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		TestScene.Play("tap UIManager/TaskPausePopup/QuitButton");
		Assert.Equal(UIScreens.ExitToMapPopup, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("tap UIManager/ExitToMapPopup/CloseButton");
		Assert.Equal(UIScreens.TaskPausePopup, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("tap UIManager/TaskPausePopup/QuitButton");
		TestScene.Play("tap UIManager/ExitToMapPopup/ExitButton");
		Assert.Equal(UIScreens.GameOverUI, UIManager.Instance.CurrentScreen.ID);
		Assert.False(UIManager.Get(UIScreens.GameUI).IsShow);
		TestScene.Play("tap UIManager/GameOverUI/Offers/Home");
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);
	}

	static void Collect(AbilityType type)
	{
		GameObject pickup = new GameObject(type + "Pickup");
		BonusBase bonus = pickup.AddComponent<BonusBase>();
		TestScene.Set(bonus, "abilityType", type);
		bonus.OnTriggerEntered(pickup.AddComponent<BoxCollider>(), Actor.Instance.gameObject.AddComponent<BoxCollider>());
	}

	[Fact]
	public void InRunPurchase_GoldenRainOffersAMagnet_BuyingItStartsTheMagnet()
	{
		PlayChallenge();
		TestScene.Set(ShopManager.Instance, "magnetShopItem", new GameObject("MagnetShopItem").AddComponent<ShopItem>());
		Collect(AbilityType.GoldenRain);
		TestScene.Play("frames 1");
		Assert.Equal(InGamePurchaseType.Magnet, TestScene.Get<InGamePurchaseType>(Program.Find("UIManager/GameUI/BuyButton").GetComponent<GamePurchaseButton>(), "currentPurchaseType"));
		Assert.False(AbilityManager.Instance.MagnetAbility.IsActived);
		TestScene.Play("tap UIManager/GameUI/BuyButton/Offset/Buy");
		Assert.True(AbilityManager.Instance.MagnetAbility.IsActived);
	}

	[Fact]
	public void CompletedAchievement_GetOpensTheRewardPopup_WhoseButtonGivesTheReward()
	{
		TestScene.StartOnMap();
		TestScene.Play("frames 5");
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
	}

	[Fact]
	public void LetterPickup_ShowsTheDailyBonusMessage_UntilItsTimeIsUp()
	{
		PlayChallenge();
		Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
		GameObject pickup = new GameObject("LetterPickup");
		LetterBonus letter = pickup.AddComponent<LetterBonus>();
		TestScene.Set(letter, "letterCube", pickup.AddComponent<Letter>());
		letter.OnTriggerEntered(pickup.AddComponent<BoxCollider>(), Actor.Instance.gameObject.AddComponent<BoxCollider>());
		TestScene.Play("frames 2");
		Assert.Equal(LocalisationManager.Instance.GetTextByKey("gui.hud.dailyBonus"), Label("UIManager/GameUI/Messages/DailyBonusMessage/Title"));

		TestScene.Play("frames 200");
		Assert.Null(Program.Find("UIManager/GameUI/Messages/DailyBonusMessage"));
	}
}

