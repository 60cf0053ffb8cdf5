using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screens and popups opened from the map, played from the start (first-game guide finished).
public class MapScreensFromStartTests
{
	static GameObject On(string path)
	{
		return Program.Find("UIManager/" + path);
	}

	static string Label(string path)
	{
		return On(path).GetComponent<Text>().text;
	}

	static UIScreens Current()
	{
		return UIManager.Instance.CurrentScreen.ID;
	}

	static void OnMap()
	{
		TestScene.StartOnMap();
		TestScene.Play("frames 1");
	}

	[Fact]
	public void Settings_SoundToggleSurvivesASecondStart_AboutAndCloseGoBackToTheScreenUnder()
	{
		OnMap();
		TestScene.Play("tap UIManager/MapUI/MapButtons/SettingsButton");
		Assert.Equal(UIScreens.SettingsPopup_new, Current());
		Assert.Equal("Voice on", Label("SettingsPopup_new/Buttons/SoundButton/Label"));
		TestScene.Play("tap UIManager/SettingsPopup_new/Buttons/SoundButton");
		Assert.False(MusicManager.Instance.IsSoundsEnabled);
		Assert.False(MusicManager.Instance.IsMusicEnabled);
		Assert.Equal("Voice off", Label("SettingsPopup_new/Buttons/SoundButton/Label"));

		TestScene.Play("tap UIManager/SettingsPopup_new/Buttons/AboutButton");
		Assert.Equal(UIScreens.HelpPopup, Current());
		TestScene.Play("tap UIManager/HelpPopup/CloseButton");
		Assert.Equal(UIScreens.SettingsPopup_new, Current());
		Assert.Null(On("HelpPopup"));
		TestScene.Play("tap UIManager/SettingsPopup_new/CloseButton");
		Assert.Equal(UIScreens.MapUI, Current());
		Assert.Null(On("SettingsPopup_new"));

		TestScene.Restart();
		TestScene.Play("frames 1");
		TestScene.Play("tap UIManager/MapUI/MapButtons/SettingsButton");
		Assert.NotNull(On("SettingsPopup_new/Buttons/SoundButton/Off"));
		Assert.Null(On("SettingsPopup_new/Buttons/SoundButton/On"));
		Assert.Equal("Voice off", Label("SettingsPopup_new/Buttons/SoundButton/Label"));
		TestScene.Play("tap UIManager/SettingsPopup_new/Buttons/SoundButton");
		Assert.True(MusicManager.Instance.IsSoundsEnabled);
	}

	[Fact]
	public void Account_ShowsTheName_EmptyOrSameNameAsks_ARandomNameGoesToTheServerWhichFailsSoTheNameStays()
	{
		OnMap();
		TestScene.Play("tap UIManager/MapUI/MapButtons/SettingsButton");
		TestScene.Play("tap UIManager/SettingsPopup_new/Buttons/AccountButton");
		Assert.Equal(UIScreens.AccountPopup, Current());
		string name = LLParseManagerOURS.Instance.UserNameStr;
		Assert.Equal(name, Label("AccountPopup/NameInput/Text"));

		TestScene.Play("tap UIManager/AccountPopup/ChangeButton");
		Assert.Equal("That is already your name.", ((DialogPopup)UIManager.Instance.CurrentScreen).content.text);
		TestScene.Play("tap UIManager/DialogPopup/OkButton");
		Assert.Equal(UIScreens.AccountPopup, Current());
		TestScene.Play("type UIManager/AccountPopup/NameInput");
		TestScene.Play("tap UIManager/AccountPopup/ChangeButton");
		Assert.Equal("The name can't be empty.", ((DialogPopup)UIManager.Instance.CurrentScreen).content.text);
		TestScene.Play("tap UIManager/DialogPopup/OkButton");

		TestScene.Play("tap UIManager/AccountPopup/RandomButton");
		string random = Label("AccountPopup/NameInput/Text");
		Assert.Contains("," + random, Resources.Load<TextAsset>("Data/nicknames").text);
		TestScene.Play("tap UIManager/AccountPopup/ChangeButton");
		Assert.Equal(UIScreens.SettingsPopup_new, Current());
		Assert.Null(On("AccountPopup"));
		Assert.Equal(name, LLParseManagerOURS.Instance.UserNameStr);
		Assert.True(Profile.Instance.HasChangeName);
	}

	[Fact]
	public void Mail_ListsWhatTheGameHolds_TheServerAnswersNothingSoTheInboxIsEmpty()
	{
		OnMap();
		TestScene.Play("tap UIManager/MapUI/MapButtons/SettingsButton");
		TestScene.Play("tap UIManager/SettingsPopup_new/Buttons/MailButton");
		Assert.Equal(UIScreens.MessageUIPopup, Current());
		Assert.Empty(LLparseMessageManager.Instance.rewardItemData);
		Assert.Equal("No messages yet.", Label("MessageUIPopup/NoMessage"));
		Assert.NotNull(On("MessageUIPopup/Tip"));
		Assert.Null(On("MessageUIPopup/List/Content/MessageItem"));
		TestScene.Play("tap UIManager/MessageUIPopup/ReturnButton");
		Assert.Equal(UIScreens.SettingsPopup_new, Current());
	}

	[Fact]
	public void Rank_TheServerGivesNoRankingSoThePlayerStandsAloneWithOwnNameAndBestScore()
	{
		OnMap();
		TestScene.Play("tap UIManager/MapUI/MapButtons/RankButton");
		Assert.Equal(UIScreens.RankPopup, Current());
		Assert.Empty(LLParseManagerOURS.Instance.RankDatas);
		Assert.Equal("No ranking yet.", Label("RankPopup/NoRank"));
		Assert.Equal(0, On("RankPopup/Scroll/Content").transform.childCount);
		Assert.Equal(LLParseManagerOURS.Instance.UserNameStr, Label("RankPopup/SelfRank/Name"));
		Assert.Equal(Profile.Instance.HighScore.ToString(), Label("RankPopup/SelfRank/Score"));
		TestScene.Play("tap UIManager/RankPopup/CloseButton");
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void Friends_ThePlayerAloneUnderTheLoginRow_InviteOpensTheInvitePopup_EachClosesBack()
	{
		OnMap();
		TestScene.Play("tap UIManager/MapUI/Social/FriendsButton");
		Assert.Equal(UIScreens.FriendPopupUI, Current());
		GameObject list = On("FriendPopupUI/Panel/FriendList/Viewport/Content");
		int shown = 0;
		foreach (Transform row in list.transform)
			if (row.gameObject.activeSelf) shown++;
		Assert.Equal(2, shown);
		Assert.NotNull(On("FriendPopupUI/Panel/FriendList/Viewport/Content/FriendItem/FBLogin"));
		Assert.Equal(LeaderboardManager.Instance.Player.Name, list.transform.GetChild(1).Find("Friend/RankName").GetComponent<Text>().text);

		TestScene.Play("tap UIManager/FriendPopupUI/Panel/Button");
		Assert.Equal(UIScreens.FriendInvitGiftPopup, Current());
		TestScene.Play("tap UIManager/FriendInvitGiftPopup/CloseButton");
		Assert.Equal(UIScreens.FriendPopupUI, Current());
		TestScene.Play("tap UIManager/FriendPopupUI/Panel/ReturnButton");
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void Achievements_ARowPerAchievementWithItsTitleAndText_CloseGoesBackToTheMap()
	{
		OnMap();
		TestScene.Play("tap UIManager/MapUI/MapButtons/AchievementButton");
		Assert.Equal(UIScreens.AchievementsPopup, Current());
		Assert.Equal("Achievements", On("AchievementsPopup/Title").GetComponent<Text>().text);
		Transform run = On("AchievementsPopup/Scroll/Content").transform.GetChild(0);
		Assert.Equal("Marathon", run.Find("Title").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("Run 10000 m", run.Find("Description").GetComponent<tk2dTextMesh>().text);
		Achievement[] achievements = MissionManager.Instance.achievements;
		Transform rows = On("AchievementsPopup/Scroll/Content").transform;
		Assert.Equal(achievements.Length, rows.childCount);
		for (int i = 0; i < achievements.Length; i++)
			Assert.Equal(achievements[i].IsCompleted, rows.GetChild(i).Find("CheckMark").gameObject.activeSelf);
		TestScene.Play("tap UIManager/AchievementsPopup/CloseButton");
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void DailyBonus_ShowsTodaysRewardAndTheDaysWord_TheCompleteWordGivesTheRewardOnce()
	{
		OnMap();
		TestScene.Play("tap UIManager/MapUI/MapButtons/EventsButton/Default");
		Assert.Equal(UIScreens.DailyBonusPopup, Current());
		Assert.Equal("Today", Label("DailyBonusPopup/Days/Day1/TodayTitle"));
		RewardInfo today = DailyBonusManager.Instance.GetRewardInfoForDay(0);
		Assert.Equal(DailyRewardType.Coins, today.type);
		Assert.Equal(today.amount.ToString(), Label("DailyBonusPopup/Days/Day1/Reward"));
		Assert.Equal("Day 2", Label("DailyBonusPopup/Days/Day2/Title"));
		Assert.Null(On("DailyBonusPopup/Days/Day1/CheckMark"));
		string word = DailyBonusManager.Instance.CurrentWord;
		Assert.NotNull(On("DailyBonusPopup/Letters/Cubes/Letter" + word.Length));
		Assert.Null(On("DailyBonusPopup/Letters/Cubes/Letter" + (word.Length + 1)));
		Assert.Equal("LetterClosed", On("DailyBonusPopup/Letters/Cubes/Letter1").GetComponentInChildren<MeshRenderer>().sharedMaterial.name);
		Assert.StartsWith("Time left: ", Label("DailyBonusPopup/Letters/Timer"));
		TestScene.Play("tap UIManager/DailyBonusPopup/DoneButton");
		Assert.Equal(UIScreens.MapUI, Current());

		// the letters a run picks up, then the result screen's check, twice
		foreach (char letter in word)
			DailyBonusManager.Instance.CharacterCollected(letter);
		int coins = Profile.Instance.Coins;
		DailyBonusManager.Instance.CheckDailyReward(true);
		TestScene.Play("frames 1");
		Assert.Equal(coins + today.amount, Profile.Instance.Coins);
		Assert.Equal(UIScreens.DailyBonusPopup, Current());
		Assert.NotNull(On("DailyBonusPopup/Days/Day1/CheckMark"));
		Assert.Equal("LetterOpened", On("DailyBonusPopup/Letters/Cubes/Letter1").GetComponentInChildren<MeshRenderer>().sharedMaterial.name);
		TestScene.Play("tap UIManager/DailyBonusPopup/DoneButton");
		DailyBonusManager.Instance.CheckDailyReward(true);
		Assert.Equal(coins + today.amount, Profile.Instance.Coins);
		Assert.Equal(UIScreens.MapUI, Current());
	}

	// a popup whose opener a new player can't reach (old settings, a server answer, a purchase, live broadcast):
	// the real prefab, opened over the map as its opener opens it
	static void OpenOverMap(UIScreens popup)
	{
		OnMap();
		UIManager.Get(popup).Open(false);
		TestScene.Play("frames 1");
		Assert.Equal(popup, Current());
	}

	static string Dialog()
	{
		return ((DialogPopup)UIManager.GetByOpen(UIScreens.DialogPopup)).content.text;
	}

	[Fact]
	public void RedeemCode_TheCodeGoesToTheStoreWhichRefusesIt()
	{
		OpenOverMap(UIScreens.RedeemCodePopup);
		TestScene.Play("type UIManager/RedeemCodePopup/CodeInput GIFT2020");
		TestScene.Play("tap UIManager/RedeemCodePopup/OkButton");
		Assert.Equal(UIScreens.DialogPopup, Current());
		Assert.Equal("This code is not valid.", Dialog());
		TestScene.Play("tap UIManager/DialogPopup/OkButton");
		Assert.Equal(UIScreens.MapUI, Current());
		Assert.Null(On("DialogPopup"));
	}

	[Fact]
	public void PhoneNumber_EmptyOrShortIsRefused_ElevenDigitsGoToTheServerWhichFails()
	{
		OpenOverMap(UIScreens.InputPhoneNumberPopup);
		TestScene.Play("tap UIManager/InputPhoneNumberPopup/SureButton");
		Assert.StartsWith("您输入的手机号码不正确", Dialog());
		TestScene.Play("tap UIManager/DialogPopup/OkButton");
		TestScene.Play("type UIManager/InputPhoneNumberPopup/PhoneInput 138 0013 8000");
		TestScene.Play("tap UIManager/InputPhoneNumberPopup/SureButton");
		Assert.Equal("提交手机号码失败!", Dialog());
		TestScene.Play("tap UIManager/DialogPopup/OkButton");
		Assert.Equal(UIScreens.InputPhoneNumberPopup, Current());
		TestScene.Play("tap UIManager/InputPhoneNumberPopup/CloseButton");
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void Feedback_EmptyFieldsAskForBoth_FilledOnesFindNoNetwork()
	{
		OpenOverMap(UIScreens.FeedbackPopup);
		TestScene.Play("tap UIManager/FeedbackPopup/SendButton");
		Assert.Equal("Please fill in all fields.", Label("FeedbackPopup/Dialog/Text"));
		TestScene.Play("frames 60");
		Assert.Null(On("FeedbackPopup/Dialog"));
		TestScene.Play("type UIManager/FeedbackPopup/EmailInput me@example.com");
		TestScene.Play("type UIManager/FeedbackPopup/ContactInput The game is fun");
		TestScene.Play("tap UIManager/FeedbackPopup/SendButton");
		Assert.Equal("Please check your network connection and try again.", Dialog());
		TestScene.Play("tap UIManager/DialogPopup/OkButton");
		TestScene.Play("tap UIManager/FeedbackPopup/CloseButton");
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void Questionnaire_DoneSendsTheAnswersWhichTheServerRefusesSoItCanSendAgain_CloseAsksThenQuitGoesToTheMap()
	{
		OpenOverMap(UIScreens.QuestionnaireUI);
		Assert.Empty(QuestionnaireManager.Instance._datas);
		TestScene.Play("tap UIManager/QuestionnaireUI/DoneButton");
		Assert.True(TestScene.Get<bool>(UIManager.GetByOpen(UIScreens.QuestionnaireUI), "IsCanSend"));
		TestScene.Play("tap UIManager/QuestionnaireUI/CloseButton");
		Assert.Equal(0f, On("QuestionnaireUI/ClosePanel").transform.localPosition.y);
		TestScene.Play("tap UIManager/QuestionnaireUI/ClosePanel/ContinueButton");
		Assert.Equal(-600f, On("QuestionnaireUI/ClosePanel").transform.localPosition.y);
		TestScene.Play("tap UIManager/QuestionnaireUI/CloseButton");
		TestScene.Play("tap UIManager/QuestionnaireUI/ClosePanel/QuitButton");
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void LiveAbout_BackStartsTheBroadcastAndCloses()
	{
		int started = 0;
		OpenOverMap(UIScreens.LiveAboutPopup);
		BroadCastManager.BroadCastStartEvent += () => started++;
		TestScene.Play("tap UIManager/LiveAboutPopup/CloseButton");
		Assert.Equal(1, started);
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void PlayWithoutEnergy_OpensTheFreeEnergyGiftOnce_WhichGivesItsEnergy_ThenTheEnergyAlertShows_AlsoAfterASecondStart()
	{
		TestScene.StartOnMap(() => CustomPlayerPrefs.SetString("energy.amount", "0", true));
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		Assert.Equal(UIScreens.GiftRewardScreenUI, Current());
		TestScene.Play("frames 500");
		Assert.Equal(UIScreens.MapUI, Current());
		Assert.Equal(40f, EnergyManager.Instance.EnergyAmount);
		Assert.Equal("+40 energy", UIManager.Get(UIScreens.GiftRewardScreenUI).GetComponentInChildren<Text>(true).text);

		EnergyManager.Instance.SubEnergyAmount(40);
		TestScene.Restart();
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		Assert.Equal(UIScreens.EnergyAlertPopup, Current());
	}

	[Fact]
	public void EnergyAlert_ShowsTheRefillTimerAsItRuns_EnergyRefilledToFullClosesIt_TheMapBarShowsIt()
	{
		OnMap();
		EnergyManager energy = EnergyManager.Instance;
		int full = Mathf.FloorToInt(energy.EnergyFullAmount);
		energy.ChangeEnergyAmountToValue(full - 2);
		UIManager.Instance.ShowEnergyAlertPopup();
		TestScene.Play("frames 1");
		Assert.Equal(UIScreens.EnergyAlertPopup, Current());
		Assert.Matches("^(10:00|09:5\\d)$", Label("EnergyAlertPopup/Timer"));
		Assert.Equal((full - 2).ToString(), Label("MapUI/EnergyBar/CurrentValue"));

		// the time of one energy passes: its period is taken off the timer's start
		System.DateTime start = new System.DateTime(long.Parse(PlayerPrefs.GetString("energy.timer.start")), System.DateTimeKind.Utc);
		PlayerPrefs.SetString("energy.timer.start", start.AddSeconds(-600).Ticks.ToString());
		TestScene.Play("frames 40");
		Assert.Equal(full - 1, Mathf.FloorToInt(energy.EnergyAmount));
		Assert.Equal(UIScreens.EnergyAlertPopup, Current());
		Assert.Equal((full - 1).ToString(), Label("MapUI/EnergyBar/CurrentValue"));
		// the regained energy flew to the navigation bar's energy icon
		Assert.Equal(1, On("EnergyAlertPopup").GetComponentsInChildren<Image>().Count(i => i.name.StartsWith("Energy")));
		start = new System.DateTime(long.Parse(PlayerPrefs.GetString("energy.timer.start")), System.DateTimeKind.Utc);
		PlayerPrefs.SetString("energy.timer.start", start.AddSeconds(-600).Ticks.ToString());
		TestScene.Play("frames 40");
		Assert.Equal(full, Mathf.FloorToInt(energy.EnergyAmount));
		Assert.Equal(UIScreens.MapUI, Current());
		Assert.Null(On("EnergyAlertPopup"));
		Assert.Equal(full.ToString(), Label("MapUI/EnergyBar/CurrentValue"));
	}

	[Fact]
	public void FacebookLogin_TheInviteLoginAsksTheSignInWhichFindsNoNetwork_TheSpinnerStopsAfterItsWait_CloseGoesBack()
	{
		OnMap();
		FacebookManager.openFacebookLogin(null);
		TestScene.Play("frames 1");
		Assert.Equal(UIScreens.FacebookLoginPopup, Current());
		Assert.Equal("Invite rewards", Label("FacebookLoginPopup/Title"));
		TestScene.Play("tap UIManager/FacebookLoginPopup/LoginButton");
		Assert.Equal("Please check your network connection and try again.", Dialog());
		Assert.NotNull(On("FacebookLoginPopup/LoginButton/Loading"));
		TestScene.Play("tap UIManager/DialogPopup/OkButton");
		TestScene.Play("frames 300");
		Assert.Null(On("FacebookLoginPopup/LoginButton/Loading"));
		Assert.False(FacebookManager.IsLoggedIn);
		TestScene.Play("tap UIManager/FacebookLoginPopup/CloseButton");
		Assert.Equal(UIScreens.MapUI, Current());
	}

	[Fact]
	public void Neighbours_OfANodeListThePlayerAloneWhereItStands_OkClosesAndClearsTheRows()
	{
		OnMap();
		User player = LeaderboardManager.Instance.Player;
		NeighboursPopup popup = (NeighboursPopup)UIManager.Get(UIScreens.NeighboursPopup);
		popup.IniteNeighPopup(player.MaxNode);
		popup.Open(false);
		TestScene.Play("frames 1");
		Assert.Equal("Level " + player.MaxNode, Label("NeighboursPopup/Title"));
		Assert.Equal(1, popup.content.childCount);
		Assert.Equal(player.Name, popup.content.GetChild(0).Find("Friend/RankName").GetComponent<Text>().text);
		TestScene.Play("tap UIManager/NeighboursPopup/OkButton");
		Assert.Equal(UIScreens.MapUI, Current());
		Assert.Equal(0, popup.content.childCount);
	}

	[Fact]
	public void FrontScreen_DialogButtonOpensTheTestPopupWhoseButtonAsksForPatience_OkClosesIt()
	{
		OpenOverMap(UIScreens.FrontUI);
		TestScene.Play("tap UIManager/FrontUI/DialogButton");
		Assert.Equal(UIScreens.TestPopup, Current());
		TestScene.Play("tap UIManager/TestPopup/DialogButton");
		Assert.Equal("敬请期待！", Dialog());
		TestScene.Play("tap UIManager/DialogPopup/OkButton");
		Assert.Equal(UIScreens.TestPopup, Current());
		TestScene.Play("tap UIManager/TestPopup/OkButton");
		Assert.Equal(UIScreens.FrontUI, Current());
	}

	[Fact]
	public void PhotoWall_AKindsUpgradeTakesItsPriceAndSavesTheGrade_TheDollHouseAnimationGivesBackTheWayOut_EnergyPlusOpensTheEnergyScreen()
	{
		OnMap();
		Profile.Instance.Coins = 5000;
		TestScene.Play("tap UIManager/MapUI/PhotoWallButton");
		Assert.Equal(UIScreens.PhotoWallUpgradeUI, Current());
		TestScene.Play("tap UIManager/PhotoWallUpgradeUI/Kinds/Kind1/0");
		Assert.Equal(4500, Profile.Instance.Coins);
		Assert.Equal("{\"100001\":[1,0,0,0]}", CustomPlayerPrefs.GetString(PhotoWallManager.PHOTO_DATAKEY));
		TestScene.Play("frames 300");
		TestScene.Play("tap UIManager/NavigationBar/BackButton");
		Assert.Equal(UIScreens.MapUI, Current());
		TestScene.Play("tap UIManager/MapUI/EnergyBar/PlusEnergyButton");
		Assert.Equal(UIScreens.EnergyUI, Current());
	}

	[Fact]
	public void PhotoWall_TheLastUpgradeCompletesTheWall_ItsFreeRoleGivesRambo()
	{
		TestScene.StartOnMap(() => CustomPlayerPrefs.SetString(PhotoWallManager.PHOTO_DATAKEY, "{\"100001\":[3,3,3,2]}", true));
		TestScene.Play("frames 1");
		Profile.Instance.Coins = 6000;
		TestScene.Play("tap UIManager/MapUI/PhotoWallButton");
		Assert.Null(On("PhotoWallUpgradeUI/Reward/GetFreeRole"));
		TestScene.Play("tap UIManager/PhotoWallUpgradeUI/Kinds/Kind4/3");
		Assert.Equal(100, PhotoWallManager.Instance.UseUpGradeValue("100001"));
		Assert.NotNull(On("PhotoWallUpgradeUI/Reward/GetFreeRole"));
		List<string> errors = new List<string>();
		Application.LogCallback log = (text, trace, type) => { if (type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		TestScene.Play("tap UIManager/PhotoWallUpgradeUI/Reward/GetFreeRole");
		Assert.Equal(UIScreens.GiftRewardScreenUI, Current());
		TestScene.Play("frames 500");
		Application.logMessageReceived -= log;
		Assert.True(OutfitViewController.Instance.GetHeroOutfitByID(OutfitID.Rambo).IsBought);
		Assert.Equal("Rambo joins your team!", UIManager.Get(UIScreens.GiftRewardScreenUI).GetComponentInChildren<Text>(true).text);
		Assert.DoesNotContain(errors, e => e.StartsWith("No reward config"));
	}
}
