/*
 * Runs the map screen's HUD. Start binds click handlers through UIEventListener and hides social
 * and login features according to online settings. OnEnable subscribes to energy, timer, login,
 * mission, message and map events, and OnDisable removes each of those subscriptions. Open and
 * UpdateUI refresh the outfit, gun, camera, guides, counters, popups and ad buttons each time the
 * screen is shown. Energy values flow from EnergyManager and EnergyTimer events into the label,
 * bar fill and wait-timer object, while coroutines wait for map textures to load and loop idle
 * voiceovers while the map is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class MapUI : BaseUI
{
	private const float RETURN_DISTANCE = 30f;

	[SerializeField]
	private Button plusEnergyButton;

	[SerializeField]
	private GameObject keysButton;

	[SerializeField]
	private GameObject heroesButton;

	[SerializeField]
	private GameObject settingsButton;

	[SerializeField]
	private GameObject bbsButton;

	[SerializeField]
	private GameObject gimmButton;

	[SerializeField]
	private GameObject friendsButton;

	[SerializeField]
	private GameObject loginBtn;

	[SerializeField]
	private GameObject firstLogin;

	[SerializeField]
	private GameObject normalLogin;

	[SerializeField]
	private GameObject inivteFriednBtn;

	[SerializeField]
	private GameObject achievementBtn;

	[SerializeField]
	private GameObject events;

	[SerializeField]
	private GameObject store;

	[SerializeField]
	private GameObject returnToBuddyDown;

	[SerializeField]
	private GameObject returnToBuddyUp;

	[SerializeField]
	private GameObject weixinLogin;

	[SerializeField]
	private GameObject weixinFirstLogin;

	[SerializeField]
	private GameObject weixinNormalLogin;

	[SerializeField]
	private GameObject weixinInviteFriend;

	[SerializeField]
	private Text currentKeysCount;

	[SerializeField]
	private Text completedAchievements;

	[SerializeField]
	private Text currentInboxChallenges;

	[SerializeField]
	private Text currentValeLabel;

	[SerializeField]
	private Text maxValeLabel;

	[SerializeField]
	private Text timerText;

	[SerializeField]
	private GameObject waitEnergyObject;

	[SerializeField]
	private Image activeBarSprite;

	[SerializeField]
	private GameObject weaponsRoot;

	[SerializeField]
	private Text weaponsText;

	[SerializeField]
	private Image GetFriendInvite;

	[SerializeField]
	private GameObject buttonQuestionnaire;

	[SerializeField]
	private GameObject buttonFeedback;

	[SerializeField]
	private GameObject buttonChallge;

	[SerializeField]
	private GameObject uiDiamondsEff;

	[SerializeField]
	private GameObject buttonGoogleRanking;

	[SerializeField]
	private GameObject buttonMessage;

	[SerializeField]
	private GameObject buttonVideo;

	[SerializeField]
	private ButtonTextWithObject buttonTextWithObject;

	[SerializeField]
	private Image imageAchievement;

	[SerializeField]
	private Image imageDailly_Default;

	[SerializeField]
	private Image imageDailly_Olympic;

	[SerializeField]
	private GameObject newRigObject;

	[SerializeField]
	private GameObject photpWall;

	/// <summary>
	/// Awake hides every tip. UpdateUI then hides either entries from index 1 upward or entry 0,
	/// depending on whether EndlessEnergy returns 0.
	/// </summary>
	[SerializeField]
	private List<GameObject> freeTip;

	[SerializeField]
	private MapButtonManager mapButtonManager;

	[SerializeField]
	private BuddyOutfitCreator outfitCreator;

	private int noFacebookOpenMapsCount;

	private float lastUpdateTime;

	/// <summary>
	/// Seconds of idle voiceover waits added up by PlayHeroSpeech. It is reset when the coroutine
	/// starts and whenever the "map-too-long" line plays.
	/// </summary>
	private float mapIdleLongRepeatTimer;

	private bool returnToBuddyShowed;

	/// <summary>
	/// Open copies this transform's local position, Euler angles and scale onto the camera parent.
	/// </summary>
	public Transform tCameraNew;

	public Transform tActorNew;

	[SerializeField]
	private MapGiftButton[] m_giftButtons;

	[SerializeField]
	private GameObject m_BuyCoinByAd;

	[SerializeField]
	private GameObject m_BuyGemByAd;

	[SerializeField]
	private GameObject m_activityButton;

	[SerializeField]
	private Image m_activityImage;

	[SerializeField]
	private GameObject m_rankButton;

	[SerializeField]
	private GameObject m_guideTweener;

	private MapCameraRootController cameraRootReference;

	/// <summary>
	/// Invoked from Open after the map is shown, and only when something has subscribed.
	/// </summary>
	public static Action OnMapUIOpen;

	/// <summary>
	/// Makes the questionnaire's 10-gem reward open at most once for this component instance.
	/// </summary>
	private bool hasGQuestionaireReward;

	/// <summary>
	/// Holds the result of PlayStart so repeated challenge clicks are ignored until UpdateUI clears
	/// it.
	/// </summary>
	private bool lockGame;

	/// <summary>
	/// Delay in seconds before DemoTest resets the actor scale after a challenge run starts.
	/// </summary>
	public float dTime = 0.3f;

	private string TODAY_REWARD_KEY = "todayreward";

	/// <summary>
	/// Zone number counted from 1. OpenUnlockScreen indexes ZoneControllers with CurrentZone - 1,
	/// and UpdateGUIKeys writes it from the keys notification.
	/// </summary>
	public static int CurrentZone { get; set; }

	private void Awake()
	{
		// The questionnaire and feedback buttons stay hidden until OpenQuestionaireButton decides
		// which one to show.
		buttonQuestionnaire.SetActive(false);
		buttonFeedback.gameObject.SetActive(false);
		foreach (GameObject item in freeTip)
		{
			item.SetActive(false);
		}
	}

	private void Start()
	{
		PhotoWallManager.Instance.GetPhotoGradeData();
		LLParsePhotoManager.Instance.PhotoWallData();
		FacebookManager.facebookInit();
		// Applies the current invite count right away, then subscribes so later count changes
		// update the badge.
		ShowGetInivtedNum(LLparseMessageManager.Instance.NewDataCount);
		LLparseMessageManager.Instance.DataCountChange += ShowGetInivtedNum;
		UIEventListener.Get(store).onClick += OpenStore;
		UIEventListener.Get(heroesButton).onClick += OpenHeroesUI;
		UIEventListener.Get(returnToBuddyDown).onClick += ReturnToBuddyClicked;
		UIEventListener.Get(returnToBuddyUp).onClick += ReturnToBuddyClicked;
		UIEventListener.Get(keysButton).onClick += OpenUnlockScreen;
		UIEventListener.Get(events).onClick += OpenDailyBonusPopup;
		UIEventListener.Get(settingsButton).onClick += OpenSettingsClicked;
		UIEventListener.Get(bbsButton).onClick += OpenBBSClicked;
		UIEventListener.Get(gimmButton).onClick += GimmeFive;
		UIEventListener.Get(friendsButton).onClick += OpenFriendsList;
		UIEventListener.Get(loginBtn).onClick += LoginFacebook;
		UIEventListener.Get(inivteFriednBtn).onClick += InivteFriend;
		UIEventListener.Get(weixinInviteFriend).onClick += InivteFriend;
		// Plain assignment replaces any handler already on the achievement button, whereas the
		// other bindings add to theirs.
		UIEventListener.Get(achievementBtn).onClick = OpenAchievement;
		UIEventListener.Get(plusEnergyButton.gameObject).onClick += Handler_PlusButton_OnClick;
		UIEventListener.Get(buttonQuestionnaire).onClick += OpenQuestionaire;
		UIEventListener.Get(buttonFeedback).onClick += FeedBack;
		UIEventListener.Get(buttonChallge).onClick += ChallgeRun;
		UIEventListener.Get(weixinLogin).onClick += LoginFacebook;
		UIEventListener.Get(buttonMessage).onClick += ShowMessagePopup;
		UIEventListener.Get(photpWall).onClick += ShowPhotoWallUI;
		UIEventListener.Get(buttonVideo).onClick += ButtonVideoOnClick;
		UIEventListener.Get(m_activityButton).onClick += OnClickActivityButton;
		UIEventListener.Get(m_rankButton).onClick += OnClickRankButton;
		UIEventListener.Get(m_BuyCoinByAd).onClick += OnClickBuyCoinByAd;
		UIEventListener.Get(m_BuyGemByAd).onClick += OnClickBuyGemByAd;
		buttonMessage.SetActive(false);
		buttonGoogleRanking.gameObject.SetActive(false);
		// Passing null means there is no closing popup to unsubscribe from.
		GetTodayFirstReward(null);
		// When IosSettingShow is false, the login, invite, friends and gimme-five buttons and the
		// invite button's parent are hidden. Otherwise the friends button follows
		// closeGoogleFunction and a sort ID is requested.
		if (!OnLineSetting.instance.IosSettingShow)
		{
			firstLogin.gameObject.SetActive(false);
			normalLogin.gameObject.SetActive(false);
			inivteFriednBtn.gameObject.SetActive(false);
			friendsButton.gameObject.SetActive(false);
			weixinInviteFriend.gameObject.SetActive(false);
			gimmButton.SetActive(false);
			inivteFriednBtn.transform.parent.gameObject.SetActive(false);
			events.SetActive(false);
		}
		else
		{
			events.SetActive(true);
			friendsButton.gameObject.SetActive(!Profile.Instance.closeGoogleFunction);
			LLParseManagerOURS.Instance.GetSortID();
			gimmButton.SetActive(false);
		}
		// This overrides the events visibility set in either branch above, so DaillyState alone
		// decides it.
		events.SetActive(OnLineSetting.instance.DaillyState);
		AutoLogin();
		GetQuestionaireType();
		mapButtonManager.CheckButtonState();
		// ActivityManager.Instance is checked against null before activity data is requested.
		if (null != ActivityManager.Instance)
		{
			ActivityManager.Instance.GetActivtiyData();
		}
	}

	/// <summary>
	/// Grants gems through the regular purchase path. After the rewarded video, it builds an action
	/// whose reward JSON is one gem, reads that JSON back into a SwrveReward, and completes the
	/// "gems.ad" shop item with it as if it had been bought.
	/// </summary>
	private void OnClickBuyGemByAd(GameObject go)
	{
		if (!IRonAD.instance.CanPlayVideoAd())
		{
			return;
		}
		IRonAD.instance.ShowRewardedVideo(delegate
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add(SwrveActionManager.ActionParams.storekey.ToDescription(), "gems.id");
			dictionary.Add(SwrveActionManager.ActionParams.reward.ToDescription(), "{\"cu\":{\"Gems\":" + 1 + "}}");
			SwrveCustomAction swrveCustomAction = new SwrveCustomAction(SwrveActionManager.ActionType.buyreal.ToDescription(), dictionary);
			StoreKitShopItem storeKitShopItem = SingletonMonoBehaviour<ShopManager>.Instance.AvailibleInApps.Find((StoreKitShopItem x) => x.ShopItemID == "gems.ad");
			string json = swrveCustomAction.ActionParams[SwrveActionManager.ActionParams.reward.ToDescription()];
			SwrveReward rewardFromTransaction = MiniJSON.Json.Deserialize<SwrveReward>(json);
			storeKitShopItem.OnStoreKitPurchaseComplete(rewardFromTransaction);
			UpdateAdButton();
		});
	}

	/// <summary>
	/// Both ad buttons are shown together only while a video is ready. This runs after every ad
	/// reward and at the end of Open.
	/// </summary>
	private void UpdateAdButton()
	{
		if (IRonAD.instance.IsVideoReady())
		{
			m_BuyCoinByAd.SetActive(true);
			m_BuyGemByAd.SetActive(true);
		}
		else
		{
			m_BuyCoinByAd.SetActive(false);
			m_BuyGemByAd.SetActive(false);
		}
	}

	/// <summary>
	/// After the rewarded video, looks up the "gold.ad" default reward and deserializes it with
	/// Newtonsoft. A missing key or a null result grants nothing, but the ad buttons are still
	/// refreshed.
	/// </summary>
	private void OnClickBuyCoinByAd(GameObject go)
	{
		if (!IRonAD.instance.CanPlayVideoAd())
		{
			return;
		}
		IRonAD.instance.ShowRewardedVideo(delegate
		{
			string key = "gold.ad";
			if (SingletonMonoBehaviour<SwrveActionManager>.Instance.DefaultRewards.ContainsKey(key))
			{
				SwrveReward swrveReward = JsonConvert.DeserializeObject<SwrveReward>(SingletonMonoBehaviour<SwrveActionManager>.Instance.DefaultRewards[key]);
				if (swrveReward != null)
				{
					swrveReward.GetReward();
				}
			}
			UpdateAdButton();
		});
	}

	private void ButtonVideoOnClick(GameObject obj)
	{
		// Removing before adding keeps exactly one subscription, however often the button is
		// clicked. Removing a handler that is not attached does nothing.
		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= OnMapUIVideoAdFinished;
		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += OnMapUIVideoAdFinished;
		SingletonMonoBehaviour<FyberManager>.Instance.ShowVideoAd(VideoRequestFrom.MapVideo);
	}

	/// <summary>
	/// A one-shot handler that detaches itself first. The 4 gems are granted only when the video
	/// finished and the request came from this map button. The button then stays visible only if
	/// another video is available.
	/// </summary>
	private void OnMapUIVideoAdFinished(bool isFinish)
	{
		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= OnMapUIVideoAdFinished;
		if (isFinish && SingletonMonoBehaviour<FyberManager>.Instance.VideoFrom == VideoRequestFrom.MapVideo)
		{
			UIManager.Instance.OpenReward(4, InGameCurrencyType.Gems);
		}
		buttonVideo.gameObject.SetActive(SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.MapVideo));
	}

	/// <summary>
	/// When GameVersionController returns true, tries a WeChat auto-login. If that leaves the user
	/// logged out, it requests recommended friends using the top score and the fixed arguments "0"
	/// and "30".
	/// </summary>
	public void AutoLogin()
	{
		if (LLParseManagerOURS.Instance.GameVersionController())
		{
			WeChatManager.AutoChatLogin();
			if (!WeChatManager.IsLoginWeChat)
			{
				LLParseFriendManager.Instance.GetRecommendFriend(Profile.Instance.TopScore.ToString(), "0", "30");
			}
		}
	}

	private void OpenQuestionaire(GameObject go)
	{
		UIManager.Get(UIScreens.QuestionnaireUI).Open(false);
	}

	private void FeedBack(GameObject go)
	{
		UIManager.Get(UIScreens.FeedbackPopup).Open(false);
	}

	/// <summary>
	/// Unsubscribes itself first so that retries never stack. With no user ID yet, it waits on
	/// QuestionaireState2 and runs again later. Otherwise OpenQuestionaireButton is attached to
	/// QuestionaireState and also passed as the direct callback, and it detaches itself once it
	/// runs.
	/// </summary>
	private void GetQuestionaireType()
	{
		SkyNetSDKController.QuestionaireState2 -= GetQuestionaireType;
		if (LLParseManagerOURS.Instance.userid == null)
		{
			SkyNetSDKController.QuestionaireState2 += GetQuestionaireType;
			return;
		}
		SkyNetSDKController.QuestionaireState += OpenQuestionaireButton;
		SkyNet.GetQuestionaireState(OpenQuestionaireButton);
	}

	/// <summary>
	/// Detaches itself on every call. A null or empty result leaves the buttons alone. A non-empty
	/// result grants the gems once, then switches the questionnaire button to the feedback button.
	/// </summary>
	private void QuestionaireReward(string obj)
	{
		SkyNetSDKController.QuestionaireReward -= QuestionaireReward;
		if (!string.IsNullOrEmpty(obj))
		{
			if (!hasGQuestionaireReward)
			{
				UIManager.Instance.OpenReward(10, InGameCurrencyType.Gems);
				hasGQuestionaireReward = true;
			}
			OpenQuestionaireButton(false);
		}
	}

	private void ShowGoogleRanking(GameObject obj)
	{
		SkyNet.ShowGoogleLeaderboard(Profile.Instance.TopScore);
	}

	private void ShowMessagePopup(GameObject obj)
	{
		UIManager.Get(UIScreens.AccountPopup).Open(false);
	}

	/// <summary>
	/// Hides any guide first. The photo wall only opens while the doll house is open, and the actor
	/// rig is turned off while it shows. Open turns the rig back on.
	/// </summary>
	private void ShowPhotoWallUI(GameObject obj)
	{
		GuideManager.Instance.TryHideGuide();
		if (SingletonMonoBehaviour<Intro>.Instance.DollHouseOpen)
		{
			UIManager.Get(UIScreens.PhotoWallUpgradeUI).Open(true);
			SingletonMonoBehaviour<Actor>.Instance.RigController.SetRig(false);
		}
	}

	private void GoogleLoginSuccess()
	{
		SubmitAchievement();
	}

	/// <summary>
	/// Runs after a successful Google login. For each achievement whose mission is complete, it
	/// pushes the mapped ID. An empty ID has no mapping and is skipped.
	/// </summary>
	public void SubmitAchievement()
	{
		int i = 0;
		Achievement[] achievements = SingletonMonoBehaviour<MissionManager>.Instance.achievements;
		int num = achievements.Length;
		for (; i < num; i++)
		{
			string achievementID = GoogleAchievementID.GetAchievementID(SingletonMonoBehaviour<MissionManager>.Instance.achievements[i].AttachedMission.DescriptionID);
			Mission attachedMission = SingletonMonoBehaviour<MissionManager>.Instance.achievements[i].AttachedMission;
			if (!attachedMission.IsComplete)
			{
				continue;
			}
			string achievementID2 = GoogleAchievementID.GetAchievementID(SingletonMonoBehaviour<MissionManager>.Instance.achievements[i].AttachedMission.DescriptionID);
			if (!string.IsNullOrEmpty(achievementID2))
			{
				SkyNet.PushAccomplishments(achievementID2);
			}
		}
	}

	private void GoogleLoginFail()
	{
		UIManager.Instance.OpenDialog("gui.DialogPopup.googleLogin", "gui.DialogPopup.GameCenterTitle", "gui.button.ok", null, DialogMood.Common, DialogType.other);
	}

	/// <summary>
	/// Waits one second before showing the leaderboard.
	/// </summary>
	private IEnumerator LoginAgain()
	{
		yield return new WaitForSeconds(1f);
		SkyNet.ShowGoogleLeaderboard(Profile.Instance.TopScore);
	}

	private void OpenSettingsClicked(GameObject obj)
	{
		UIManager.Get(UIScreens.SettingsPopup_new).Open(false);
	}

	/// <summary>
	/// Switches to endless mode before PlayStart so the run starts in that mode. DemoTest is called
	/// by name through Invoke, so renaming that method stops the scale reset without any compile
	/// error.
	/// </summary>
	public void ChallgeRun(GameObject obj)
	{
		if (!lockGame)
		{
			GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
			lockGame = UIManager.Instance.PlayStart(FreeEnergysCallBack, "playChallge", buttonTextWithObject);
			Invoke("DemoTest", dTime);
		}
	}

	private void DemoTest()
	{
		SingletonMonoBehaviour<Actor>.Instance.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Replaces any existing position tween with a new one that starts from the target's current
	/// local position. The rotation and scale helpers below follow the same pattern.
	/// </summary>
	private void AddTranTweenPosstion(Transform target, Vector3 vTarget, float duration = 0.3f)
	{
		UITweenPosition component = target.gameObject.GetComponent<UITweenPosition>();
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
		component = target.gameObject.AddComponent<UITweenPosition>();
		component.from = target.localPosition;
		component.to = vTarget;
		component.duration = duration;
	}

	private void AddTranTweenRotation(Transform target, Vector3 vTarget, float duration = 0.3f)
	{
		UITweenRotation component = target.gameObject.GetComponent<UITweenRotation>();
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
		component = target.gameObject.AddComponent<UITweenRotation>();
		component.from = target.localEulerAngles;
		component.to = vTarget;
		component.duration = duration;
	}

	private void AddTweenScal(Transform target, Vector3 vTarget, float duration = 0.3f)
	{
		UITweenScale component = target.gameObject.GetComponent<UITweenScale>();
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
		component = target.gameObject.AddComponent<UITweenScale>();
		component.from = target.localScale;
		component.to = vTarget;
		component.duration = duration;
	}

	/// <summary>
	/// When the player accepts, opens the free energy reward screen for the map, passing the energy
	/// booster type and 40.
	/// </summary>
	private void FreeEnergysCallBack(bool isOk)
	{
		if (isOk)
		{
			Profile.Instance.OpenFreeEnergysRewardUI(this, UIScreens.MapUI, BoosterType.Energy, 40);
		}
	}

	private void OpenBBSClicked(GameObject obj)
	{
		SkyNet.showBBS();
	}

	private void GimmeFive(GameObject obj)
	{
		Application.OpenURL("https://community.example/fans");
	}

	/// <summary>
	/// At most one of the two buttons is visible: questionnaire when isOpen and enabled online,
	/// feedback when not isOpen and enabled online. It also unhooks the questionnaire events, so it
	/// reacts to only one state result.
	/// </summary>
	private void OpenQuestionaireButton(bool isOpen)
	{
		buttonQuestionnaire.SetActive(isOpen && OnLineSetting.instance.QuestionaireOn);
		buttonFeedback.SetActive(!isOpen && OnLineSetting.instance.FeedbackOn);
		SkyNetSDKController.QuestionaireReward -= QuestionaireReward;
		SkyNetSDKController.QuestionaireState -= OpenQuestionaireButton;
	}

	/// <summary>
	/// CurrentNode counts from 1, so node 5 selects entry 4. Mathf.Max makes node 0 or 1 both
	/// select entry 0.
	/// </summary>
	public static void PlayButtonClicked(GameObject obj)
	{
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].LevelSelected();
	}

	/// <summary>
	/// Each login, failure and logout handler below simply refreshes the login buttons.
	/// </summary>
	private void FacebookFailLogin()
	{
		UpdateFacebookLoginButton();
	}

	private void FacebookSuccessLogin()
	{
		UpdateFacebookLoginButton();
	}

	private void FacebookLoginNetwork()
	{
		UpdateFacebookLoginButton();
	}

	private void FacebookLogout()
	{
		UpdateFacebookLoginButton();
	}

	/// <summary>
	/// Hides any guide first. isStore is set before Open so the heroes screen opens in its
	/// non-store mode. LockHeroesUI blocks opening entirely.
	/// </summary>
	private void OpenHeroesUI(GameObject go)
	{
		GuideManager.Instance.TryHideGuide();
		if (!Profile.Instance.LockHeroesUI)
		{
			HeroesUI heroesUI = (HeroesUI)UIManager.Get(UIScreens.HeroesUI);
			heroesUI.isStore = false;
			heroesUI.Open(true);
		}
	}

	/// <summary>
	/// A positive count shows the badge with that number. Zero or a negative count hides it.
	/// </summary>
	private void ShowGetInivtedNum(int count)
	{
		if (count > 0)
		{
			GetFriendInvite.gameObject.SetActive(true);
			GetFriendInvite.GetComponentInChildren<Text>().text = count.ToString();
		}
		else
		{
			GetFriendInvite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clicks the current zone's gate only when it is still closed and the zone is not the last
	/// one. For example, with 5 zones, zone 3 with a closed gate is clicked, while zone 5 is never
	/// clicked.
	/// </summary>
	private void OpenUnlockScreen(GameObject obj)
	{
		GUIMapZoneController gUIMapZoneController = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers[CurrentZone - 1];
		int count = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers.Count;
		if (!gUIMapZoneController.IsGateOpened && CurrentZone <= count - 1)
		{
			gUIMapZoneController.ClickWithoutDelay();
		}
	}

	/// <summary>
	/// The store opens by setting the navigation bar's function index to 0, not by opening a screen
	/// directly.
	/// </summary>
	private void OpenStore(GameObject obj)
	{
		UIManager.Instance.navigationBar.FunctionIndex = 0;
	}

	private void OpenFriendsList(GameObject obj)
	{
		UIManager.Get(UIScreens.FriendPopupUI).Open(false);
	}

	private void OpenChallengeBox(GameObject obj)
	{
		if (SingletonMonoBehaviour<ChallengeManager>.Instance.challenges.Count > 0)
		{
		}
	}

	private void OpenDailyBonusPopup(GameObject obj)
	{
		UIManager.Get(UIScreens.DailyBonusPopup).Open(false);
	}

	/// <summary>
	/// Uses the same GameVersionController check as AutoLogin to choose a WeChat login or a
	/// Facebook login.
	/// </summary>
	private void LoginFacebook(GameObject obj)
	{
		if (LLParseManagerOURS.Instance.GameVersionController())
		{
			WeChatManager.WeChatLogin();
		}
		else
		{
			FacebookManager.Login();
		}
	}

	private void InivteFriend(GameObject obj)
	{
		UIManager.Get(UIScreens.FriendInvitGiftPopup).Open(false);
	}

	private void RateUsApp(GameObject obj)
	{
		DlogManager.dlogPauseInfo = false;
		Application.OpenURL("https://community.example/fans");
	}

	private void GoFansPage(GameObject obj)
	{
		FacebookManager.Login();
	}

	private void OpenAchievement(GameObject obj)
	{
		UIManager.Get(UIScreens.AchievementsPopup).Open(false);
	}

	private void OnClick(GameObject go)
	{
		Close();
	}

	/// <summary>
	/// Hides all four login and invite buttons, whichever login event triggered the call.
	/// </summary>
	public void UpdateFacebookLoginButton()
	{
		weixinLogin.SetActive(false);
		loginBtn.SetActive(false);
		weixinInviteFriend.SetActive(false);
		inivteFriednBtn.SetActive(false);
	}

	/// <summary>
	/// Runs on every refresh. It clears lockGame so the challenge button works again. Energy values
	/// are floored, so 4.7 of 10.0 shows "4" and "/10".
	/// </summary>
	public override void UpdateUI()
	{
		SingletonMonoBehaviour<FyberManager>.Instance.ShowInsertAD(InsertADFrom.MapUI);
		lockGame = false;
		if (OnLineSetting.instance.IosSettingShow)
		{
			UpdateFacebookLoginButton();
		}
		currentValeLabel.text = Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount).ToString();
		maxValeLabel.text = MaxValueStringFromValue(Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyFullAmount).ToString());
		currentKeysCount.text = Profile.Instance.MapData.TotalNodeStarsCount.ToString();
		int num = 0;
		Achievement[] array = SingletonMonoBehaviour<MissionManager>.Instance.achievements;
		foreach (Achievement achievement in array)
		{
			if (achievement.IsCompleted)
			{
				num++;
			}
		}
		buttonVideo.gameObject.SetActive(SingletonMonoBehaviour<FyberManager>.Instance.IsVideoAvailable(VideoRequestFrom.MapVideo));
		bbsButton.gameObject.SetActive(SkyNet.show_bbs && OnLineSetting.instance.ShowBBS);
		UIManager.mPreWindowStack.Clear();
		// A notice popup needs at least two entries. Entries three and four are optional; with 3
		// entries, SetInfo gets n0, n1, n2 and null. The list is cleared and nulled after opening
		// so it shows once. Otherwise a new notice request is sent.
		if (LLParseManagerOURS.Instance.tempNotice != null && LLParseManagerOURS.Instance.tempNotice.Count > 1)
		{
			AnnouncementPopup announcementPopup = UIManager.Get<AnnouncementPopup>(UIScreens.AnnouncementPopup);
			int count = LLParseManagerOURS.Instance.tempNotice.Count;
			announcementPopup.SetInfo(LLParseManagerOURS.Instance.tempNotice[0], LLParseManagerOURS.Instance.tempNotice[1], (count > 2) ? LLParseManagerOURS.Instance.tempNotice[2] : null, (count > 3) ? LLParseManagerOURS.Instance.tempNotice[3] : null);
			announcementPopup.Open(true);
			LLParseManagerOURS.Instance.tempNotice.Clear();
			LLParseManagerOURS.Instance.tempNotice = null;
		}
		else
		{
			LLParseManagerOURS.Instance.SendNoticeRequest();
		}
		if (OnLineSetting.instance.ShowDebugConsole)
		{
			SingletonMonoBehaviour<TinyConsoleController>.Instance.Init();
		}
		// With EndlessEnergy at 0, every tip from index 1 upward is hidden. Otherwise only tip 0
		// is hidden, when the list has one.
		if (OnLineSetting.instance.EndlessEnergy() == 0)
		{
			int count2 = freeTip.Count;
			for (int j = 1; j < count2; j++)
			{
				freeTip[j].SetActive(false);
			}
		}
		else
		{
			int count3 = freeTip.Count;
			if (count3 > 0)
			{
				freeTip[0].SetActive(false);
			}
		}
		// Exactly one of the two daily images is visible, depending on OlympicGames.
		if (Profile.Instance.OlympicGames)
		{
			imageDailly_Olympic.gameObject.SetActive(true);
			imageDailly_Default.gameObject.SetActive(false);
		}
		else
		{
			imageDailly_Default.gameObject.SetActive(true);
			imageDailly_Olympic.gameObject.SetActive(false);
		}
		MissionUIEvent();
		UpdateActivityBtn();
		mapButtonManager.CheckButtonState();
		if (SkyNet.isSupportLive() && OnLineSetting.instance.OpenLive)
		{
			UIManager.Instance.SetBroadcastLiveButtons(true);
		}
		// The phone-number popup takes priority. The gift popup is checked only when no phone
		// popup was scheduled.
		if (!CheckPopupInputPhoneNumber())
		{
			GiftManager.Instance.CheckNeedOpenGiftPopup(ID);
		}
	}

	private string MaxValueStringFromValue(string maxValue)
	{
		return "/" + maxValue;
	}

	/// <summary>
	/// Sets mark mode for the map. The wait-for-energy object is shown only while energy is below
	/// full. UpdateBarInfo syncs the label and fill before the change events are hooked.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();
		SkyNet.SetBBSPopupFlag(true);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
		if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount >= SingletonMonoBehaviour<EnergyManager>.Instance.EnergyFullAmount)
		{
			waitEnergyObject.SetActive(false);
		}
		else
		{
			waitEnergyObject.SetActive(true);
		}
		UpdateBarInfo();
		EnergyManager.OnEnergyAmountWasChanged += Handler_EnergyManager_OnEnergyAmountWasChanged;
		EnergyManager.OnEnergyFullAmountWasRegenerate += Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
		EnergyTimer.OnTimerWasActivatedEvent += Handler_EnergyTimer_OnTimerWasActivatedEvent;
		EnergyTimer.OnTimerCallDownEvent += Handler_EnergyTimer_OnTimerCallDownEvent;
		// The booster is used here without a null check, while OnDisable checks it for null before
		// unsubscribing.
		SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy).OnLevelChanged += Handler_BoosterShopItem_LevelChanged;
		NotificationCenter.Add<int>("ON_UPDATE_KEYS", UpdateGUIKeys);
		GUIMapLevelsControllerNew.OnMapOpen += ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen += RecheckAchievements;
		GUIMapLevelsControllerNew.OnMapOpen += StartHeroSpeech;
		GUIMapLevelsControllerNew.OnMapClose += StopHeroSpeech;
		SingletonMonoBehaviour<MissionManager>.Instance.OnMissionUIEvent += MissionUIEvent;
		FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
		FacebookLoading.FBLoginFail += FacebookFailLogin;
		FacebookLoading.FBLoginFail += FacebookLoginNetwork;
		FacebookLoading.FBLoginFail += FacebookLogout;
		WeChatManager.WeChatLoginSuccess += FacebookSuccessLogin;
		WeChatManager.WeChatLoginFail += FacebookFailLogin;
		FacebookManager.OnInitCompleteEvent += OnInitCompleteEvent;
		LLParseManagerOURS.LoginCallBack += LoginCallBack;
		LLParseManagerOURS.Instance.SetSortIdAction += OpenQuestionaireButton;
		UIManager.Instance.OnChangeCurrentScreen += OnChangeCurrentScreen;
		SkyNetSDKController.GoogleLoginFail += GoogleLoginFail;
		SkyNetSDKController.GoogleLoginSuccess += GoogleLoginSuccess;
		LLparseMessageManager.Instance.RewardDatachange += OnChange;
		MessageUIItem.MessageOnClicItem += OnChange;
	}

	private void MissionUIEvent()
	{
		imageAchievement.gameObject.SetActive(SingletonMonoBehaviour<MissionManager>.Instance.HasReward());
	}

	/// <summary>
	/// Undoes the OnEnable subscriptions so a hidden map does not react to energy, login or map
	/// events. It also removes two position-change handlers. The levels controller is checked for
	/// null before its scroll event is touched.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		SkyNet.SetBBSPopupFlag(false);
		UIManager.Instance.OnChangeCurrentScreen -= OnChangeCurrentScreen;
		if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance != null)
		{
			SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapScroll.OnContentPositionChange -= UpdateReturnButtonState;
		}
		GUIMapLevelsControllerNew.OnMapStuffPositionChange -= UpdateReturnButtonState;
		EnergyManager.OnEnergyAmountWasChanged -= Handler_EnergyManager_OnEnergyAmountWasChanged;
		EnergyManager.OnEnergyFullAmountWasRegenerate -= Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
		EnergyTimer.OnTimerWasActivatedEvent -= Handler_EnergyTimer_OnTimerWasActivatedEvent;
		EnergyTimer.OnTimerCallDownEvent -= Handler_EnergyTimer_OnTimerCallDownEvent;
		BoosterShopItem boosterByType = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy);
		if (boosterByType != null)
		{
			boosterByType.OnLevelChanged -= Handler_BoosterShopItem_LevelChanged;
		}
		NotificationCenter.Remove<int>("ON_UPDATE_KEYS", UpdateGUIKeys);
		GUIMapLevelsControllerNew.OnMapOpen -= ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen -= RecheckAchievements;
		GUIMapLevelsControllerNew.OnMapOpen -= StartHeroSpeech;
		GUIMapLevelsControllerNew.OnMapClose -= StopHeroSpeech;
		FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
		FacebookLoading.FBLoginFail -= FacebookFailLogin;
		FacebookLoading.FBLoginFail -= FacebookLoginNetwork;
		FacebookLoading.FBLoginFail -= FacebookLogout;
		FacebookManager.OnInitCompleteEvent -= OnInitCompleteEvent;
		WeChatManager.WeChatLoginSuccess -= FacebookSuccessLogin;
		WeChatManager.WeChatLoginFail -= FacebookFailLogin;
		LLParseManagerOURS.LoginCallBack -= LoginCallBack;
		LLParseManagerOURS.Instance.SetSortIdAction -= OpenQuestionaireButton;
		SingletonMonoBehaviour<MissionManager>.Instance.OnMissionUIEvent -= MissionUIEvent;
		SkyNetSDKController.GoogleLoginFail -= GoogleLoginFail;
		SkyNetSDKController.GoogleLoginSuccess -= GoogleLoginSuccess;
		LLparseMessageManager.Instance.RewardDatachange -= OnChange;
		MessageUIItem.MessageOnClicItem -= OnChange;
	}

	/// <summary>
	/// When Facebook reports a logged-in user, completes the login. Otherwise it falls back to the
	/// same recommended-friends request as AutoLogin.
	/// </summary>
	private void OnInitCompleteEvent()
	{
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			FacebookManager.OnLoginSuccess();
		}
		else
		{
			LLParseFriendManager.Instance.GetRecommendFriend(Profile.Instance.TopScore.ToString(), "0", "30");
		}
	}

	/// <summary>
	/// The diamonds effect is visible only while the map is the current screen.
	/// </summary>
	private void OnChangeCurrentScreen(UIScreens obj)
	{
		uiDiamondsEff.SetActive(obj == UIScreens.MapUI);
	}

	private void LoginCallBack()
	{
		UpdateFacebookLoginButton();
		RecheckAchievements();
	}

	/// <summary>
	/// The whole body sits in a try block, so an exception in any step skips the remaining steps
	/// but is logged. UpdateAdButton after the catch still runs. The outfit and gun IDs are written
	/// only when they differ from the profile.
	/// </summary>
	public override void Open(bool isClosePreScreen)
	{
		try
		{
			base.Open(isClosePreScreen);
			if (OutfitViewController.Instance.CurrentOutfitID != Profile.Instance.GetCurrentOutfitID())
			{
				OutfitViewController.Instance.CurrentOutfitID = Profile.Instance.GetCurrentOutfitID();
			}
			if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID != Profile.Instance.GetCurrentGunID())
			{
				SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = Profile.Instance.GetCurrentGunID();
			}
			newRigObject.SetActive(NewRigControl.Instance.haveNewRig);
			// The coroutine starts now but yields one frame first, so ShowMap on the next line
			// runs before texture loading is polled.
			AfterShowMap();
			SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ShowMap();
			if (OnMapUIOpen != null)
			{
				OnMapUIOpen();
			}
			UIManager.Instance.RemoveStack();
			SetWeapons();
			// A nonzero stored offer ID resets that gun's sale state.
			if (CustomPlayerPrefs.GetInt("OfferedGunId") != 0)
			{
				Gun gunByID = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID((GunID)CustomPlayerPrefs.GetInt("OfferedGunId"));
				gunByID.SaleState = GunSaleState.NoneSale;
			}
			UnlockAreaPopup unlockAreaPopup = UIManager.Get(UIScreens.UnlockAreaPopup) as UnlockAreaPopup;
			unlockAreaPopup.gameObject.SetActive(false);
			// A pay unlock or a login from game over triggers a single map update, and both flags
			// are cleared so it does not repeat.
			if (unlockAreaPopup.isPayUnlock || FacebookManager.FacebookInGameOverLogin)
			{
				unlockAreaPopup.isPayUnlock = false;
				FacebookManager.FacebookInGameOverLogin = false;
				SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.UpdateMap();
			}
			LLparseMessageManager.Instance.GetMessageInfo("1");
			SingletonMonoBehaviour<MissionManager>.Instance.SaveAchievements();
			SingletonMonoBehaviour<SuperRunLogo>.Instance.ShowInMapUI();
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.SetMapUICamera();
			SingletonMonoBehaviour<Intro>.Instance.EffectHide();
			SingletonMonoBehaviour<Actor>.Instance.RigController.SetRig(true);
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraParentTransform.localPosition = tCameraNew.localPosition;
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraParentTransform.localEulerAngles = tCameraNew.localEulerAngles;
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraParentTransform.localScale = tCameraNew.localScale;
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().fieldOfView = 46f;
			// The first-game guide points at the photo wall until it is finished. After that, the
			// hero-upgrade guide points at the heroes button until it is finished too.
			if (!GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID))
			{
				GuideManager.Instance.TryShowGuide(GuideManager.Instance.FIRST_GAME_GUIDE_ID, base.gameObject, photpWall, true, m_guideTweener);
			}
			else if (GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID) && !GuideManager.Instance.IsFinish(GuideManager.Instance.HERO_UPGRADE_GUIDE_ID))
			{
				GuideManager.Instance.TryShowGuide(GuideManager.Instance.HERO_UPGRADE_GUIDE_ID, base.gameObject, heroesButton, true, m_guideTweener);
			}
			UpdateGiftButton();
			SkyNet.ShowBBSPopup();
		}
		catch (Exception arg)
		{
			Debug.LogError("Mapui ;::: " + arg);
		}
		UpdateAdButton();
	}

	/// <summary>
	/// Shows the message red point whenever reward data changes or a message item is clicked.
	/// </summary>
	private void OnChange()
	{
		mapButtonManager.HasNewState = LLparseMessageManager.Instance.IsShowRedPoint();
	}

	/// <summary>
	/// Initializes data for each shooting gun, then marks BuddyGun as purchased with a null
	/// argument.
	/// </summary>
	public void InitWeaponse()
	{
		ShootingGun[] shootingGuns = SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns;
		for (int i = 0; i < shootingGuns.Length; i++)
		{
			SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(shootingGuns[i].GunId).InitData();
		}
		SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.BuddyGun).GunPurchased(null);
	}

	/// <summary>
	/// Used both directly, with null, and as a popup OnClose handler. It passes itself to CanOpenUI
	/// as the callback. When called from a popup, it detaches from that popup's OnClose so it does
	/// not fire again on later closes.
	/// </summary>
	public void GetTodayFirstReward(BaseUI uBI)
	{
		if (!OnLineSetting.instance.IosSettingShow)
		{
			return;
		}
		bool flag = UIRelationshipMaintenance.CanOpenUI(UIManager.Instance.CurrentScreen, UIScreens.FriendInvitGiftPopup, GetTodayFirstReward);
		if (flag && Profile.Instance.IsFirstOpenGame() && Profile.Instance.AvailableZone == 1 && Profile.Instance.AvailableNode >= 4)
		{
		}
		if (uBI != null)
		{
			uBI.OnClose -= GetTodayFirstReward;
		}
	}

	/// <summary>
	/// The weapons badge shows the number of buyable guns. A count of zero hides the whole badge
	/// root.
	/// </summary>
	private void SetWeapons()
	{
		int buyableGunsCount = SingletonMonoBehaviour<GunViewController>.Instance.BuyableGunsCount;
		if (buyableGunsCount == 0)
		{
			weaponsRoot.SetActive(false);
			return;
		}
		weaponsRoot.SetActive(true);
		weaponsText.text = buyableGunsCount.ToString();
	}

	public override void CloseAndNoOpenPreWind(bool isSetCurrent)
	{
		base.CloseAndNoOpenPreWind(isSetCurrent);
		// Hides the logo that Open showed with ShowInMapUI.
		SingletonMonoBehaviour<SuperRunLogo>.Instance.HideInMapUI();
	}

	/// <summary>
	/// Handler for the "ON_UPDATE_KEYS" notification. It refreshes the star count and stores the
	/// zone for OpenUnlockScreen.
	/// </summary>
	public void UpdateGUIKeys(int currentZone)
	{
		currentKeysCount.text = Profile.Instance.MapData.TotalNodeStarsCount.ToString();
		CurrentZone = currentZone;
	}

	private void AfterShowMap()
	{
		StartCoroutine("WaitWhileMapLoad");
	}

	/// <summary>
	/// Polls once per frame until no texture collection is waiting to load. Only then does it
	/// update missions, recheck gates and area kings, open the map state, save statistics and check
	/// the Game Center user.
	/// </summary>
	private IEnumerator WaitWhileMapLoad()
	{
		yield return null;
		while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0)
		{
			yield return null;
		}
		SingletonMonoBehaviour<MissionManager>.Instance.UpdateMissionsProgress();
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.RecheckGates();
		SingletonMonoBehaviour<MissionManager>.Instance.RecheckTotalAreasKing();
		GameStateMachine.Instance.OpenMap();
		ParseStatistics.SaveAsync(true);
		SingletonMonoBehaviour<GameCenterManager>.Instance.CheckGameCenterUserState();
	}

	/// <summary>
	/// StopCoroutine with a string stops only coroutines that were started with the same string,
	/// which is why AfterShowMap starts it by name.
	/// </summary>
	private void AfterHideMap()
	{
		StopCoroutine("WaitWhileMapLoad");
	}

	/// <summary>
	/// Started on OnMapOpen and stopped on OnMapClose. Both refer to the coroutine by its name, so
	/// the string must match the method name.
	/// </summary>
	private void StartHeroSpeech()
	{
		StartCoroutine("PlayHeroSpeech");
	}

	private void StopHeroSpeech()
	{
		StopCoroutine("PlayHeroSpeech");
	}

	/// <summary>
	/// Maps the current gun to its idle voiceover key. Any gun not listed gets "map-idle".
	/// </summary>
	private string GetMapIdleVoiceoverKey()
	{
		GunID currentGunID = SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID;
		switch (currentGunID)
		{
		case GunID.BuddyGun:
			return "map-idle-buddyman";
		case GunID.Chicken:
			return "map-idle-chief";
		case GunID.M16:
			return "map-idle-commando";
		default:
			switch (currentGunID)
			{
			case GunID.PirateCannon:
				return "map-idle-pirate";
			case GunID.Railgun:
				return "map-idle-astronaut";
			case GunID.Rifle:
				return "map-idle-musician";
			case GunID.Stick:
				return "map-idle-wizzard";
			default:
				return "map-idle";
			}
		}
	}

	/// <summary>
	/// Plays the idle line every repeat interval and swaps in the long-idle line once the total
	/// wait reaches its threshold. With intervals of 10 and 30 seconds, the line at 10 is idle, at
	/// 20 is idle, and at 30 is long-idle, after which the timer resets.
	/// </summary>
	private IEnumerator PlayHeroSpeech()
	{
		mapIdleLongRepeatTimer = 0f;
		string mapIdleEventKey = GetMapIdleVoiceoverKey();
		float mapIdleRepeatRate = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(mapIdleEventKey);
		float mapIdleLongRepeatRate = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent("map-too-long");
		while (true)
		{
			yield return new WaitForSeconds(mapIdleRepeatRate);
			mapIdleLongRepeatTimer += mapIdleRepeatRate;
			if (mapIdleLongRepeatTimer >= mapIdleLongRepeatRate)
			{
				mapIdleLongRepeatTimer = 0f;
				VoiceoverManager.Instance.Play("map-too-long");
			}
			else
			{
				VoiceoverManager.Instance.Play(mapIdleEventKey);
			}
		}
	}

	private void ShowChallengesButton()
	{
	}

	private void RecheckAchievements()
	{
		int num = 0;
		Achievement[] array = SingletonMonoBehaviour<MissionManager>.Instance.achievements;
		foreach (Achievement achievement in array)
		{
			if (achievement.IsCompleted)
			{
				num++;
			}
		}
	}

	/// <summary>
	/// Refreshes the timer text and energy bar from EnergyManager's current values.
	/// </summary>
	public void RepositionForCell(LayoutCellInfo info)
	{
		UpdateTimerText(SingletonMonoBehaviour<EnergyManager>.Instance.TimerString);
		UpdateBarInfo();
	}

	public void UpdateReturnButtonState()
	{
		if (!(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CurrentSelectedEntry == null))
		{
		}
	}

	private void ReturnToBuddyClicked(GameObject obj)
	{
	}

	private void Handler_PlusButton_OnClick(GameObject obj)
	{
		UIManager.Get(UIScreens.EnergyUI).Open(true);
	}

	private void Handler_EnergyManager_OnEnergyAmountWasChanged()
	{
		UpdateBarInfo();
	}

	/// <summary>
	/// Full energy hides the wait-for-energy object. A timer activation shows it again.
	/// </summary>
	private void Handler_EnergyManager_OnEnergyFullAmountWasRegenerate()
	{
		waitEnergyObject.SetActive(false);
	}

	private void Handler_EnergyTimer_OnTimerWasActivatedEvent()
	{
		waitEnergyObject.SetActive(true);
		currentValeLabel.text = Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount).ToString();
	}

	private void Handler_EnergyTimer_OnTimerCallDownEvent(string timerString)
	{
		timerText.text = timerString;
	}

	private void Handler_BoosterShopItem_LevelChanged()
	{
		UpdateBarInfo();
	}

	private void UpdateTimerText(string timerString)
	{
		timerText.text = timerString;
	}

	/// <summary>
	/// The label doubles as the cached value. The fill is recomputed only when the floored amount
	/// differs from the label text, so writes to the label elsewhere also count. Fill is amount
	/// divided by full, clamped: 7 of 10 gives 0.7, and 12 of 10 gives 1.
	/// </summary>
	private void UpdateBarInfo()
	{
		int num = Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount);
		if (num.ToString() != currentValeLabel.text)
		{
			currentValeLabel.text = num.ToString();
			activeBarSprite.fillAmount = Mathf.Clamp01((float)num / SingletonMonoBehaviour<EnergyManager>.Instance.EnergyFullAmount);
		}
	}

	private void Update()
	{
		// Forces the camera's local position every frame while this component updates. Escape,
		// which Unity also reports for the Android back key, requests an exit.
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraTransform.localPosition = new Vector3(-2.603141f, 0.6689329f, -1f);
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("RequestExit");
			LoadSkyNet.Instance.GetISkyNet().RequestExit();
		}
	}

	/// <summary>
	/// Each gift button's visibility follows its own CanShow.
	/// </summary>
	public void UpdateGiftButton()
	{
		MapGiftButton[] giftButtons = m_giftButtons;
		for (int i = 0; i < giftButtons.Length; i++)
		{
			giftButtons[i].gameObject.SetActive(giftButtons[i].CanShow);
		}
	}

	/// <summary>
	/// The activity button and image are checked for null first. While the activity is running, the
	/// button shows the current item's icon; otherwise the button is hidden.
	/// </summary>
	public void UpdateActivityBtn()
	{
		if (null != m_activityButton)
		{
			if (ActivityManager.Instance.IsActivityTime)
			{
				m_activityButton.SetActive(true);
				if (null != m_activityImage)
				{
					m_activityImage.sprite = ActivityManager.Instance.GetCurrentItemInfo().itemIcon;
				}
			}
			else
			{
				m_activityButton.SetActive(false);
			}
		}
	}

	public void OnClickActivityButton(GameObject go)
	{
		UIManager.Get(UIScreens.ActivityBonusPopup).Open(false);
	}

	public void OnClickRankButton(GameObject go)
	{
		UIManager.Get(UIScreens.RankPopup).Open(false);
	}

	/// <summary>
	/// Shows the phone-number popup at most once. It needs a phone-card gift that can no longer be
	/// bought, no submission yet, and a known submit state. The flag is set before the delayed
	/// open, so later calls return false.
	/// </summary>
	private bool CheckPopupInputPhoneNumber()
	{
		GiftDatas giftDataByType = GiftManager.Instance.GetGiftDataByType(GiftName.PhoneCard);
		if (giftDataByType != null && !giftDataByType.CanBuy && !GiftManager.Instance.PhoneCardGiftHasSubmit && LLParseManagerOURS.Instance.HasGetSubmitPhoneNumberState && !GiftManager.Instance.HasPopupInputPhoneNumber)
		{
			GiftManager.Instance.HasPopupInputPhoneNumber = true;
			StartCoroutine(OpenInputPhoneNumberPopup());
			return true;
		}
		return false;
	}

	/// <summary>
	/// Opens the phone-number popup one second after it is scheduled.
	/// </summary>
	private IEnumerator OpenInputPhoneNumberPopup()
	{
		yield return new WaitForSeconds(1f);
		UIManager.Get(UIScreens.InputPhoneNumberPopup).Open(false);
	}
}
