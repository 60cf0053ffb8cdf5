/*
 * Runs the end-of-run result screen: coins, stars or challenge outcome, high-score celebration,
 * screenshots, offers and free-energy rewards. Opening the screen fires OnOpen into
 * ShowThisScreen, which does the result work only while IsGameOver is set. InitGameOverUI then
 * saves the old top score, closes the run in Profile and calls GameOver, which awards coins,
 * settles any active challenge and starts RunShowResultAnimations. That coroutine waits for the
 * star animation, then picks an improvement state, may ask for a rating, takes a screenshot and
 * plays the screen recording. UpdateUI separately sets up ads, offers and a delayed free-energy
 * check that OnDisable cancels.
 */
using com.rankonredstudios.unibinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Challenge;

public class GameOverUI : BaseUI 
{
	public static event Action OnGameOverEvent;

	public Transform StarController;
	public Transform BigTitleShow;
	public Transform LittleTileShow;
	public Text CoinsRewardBlue;
	public Text CoinsRewardRed;
	public Transform Mission;
	public NewOfferButton newOfferBuffer;
	public GameObject ButtonRoot;
	public GameObject FightButton;
	public GameObject portraitsRoot;
	public GameObject starsRoot;
	public GameObject PlayVideoButton;
	public Image MyAvatar;
	public Image ChallengeAvatar;
	public UIResultScoreChallengeControl scoreChallengeControl;
	public bool IsFriendList;
	public GameObject PlayADButton;
	private const string LVL_TEXT_KEY = "gui.result.LvlText";
	public string GOLD_TEXT_KEY = "gui.result.goldText";
	[SerializeField] GameOverFriendList overFriendList;
	[SerializeField] TaskGameOver taskControl;
	/// <summary>
	/// Cleared by the first InitGameOverUI call, so the FightButton handler is attached and the
	/// little title hidden only once per instance.
	/// </summary>
	private bool FirstOpen = true;
	[SerializeField]
	private UITweener m_retryTweener;
	[SerializeField]
	private GameObject m_homeButton;
	[SerializeField] GameObject m_bottomTweener;
	private float m_guideWaitTime = 1;

	// previous top score of player only for own local (facebook) player
	private int PreviousTopScore = 0;

	private const float START_ANIMATION_DELAY = 0f;

	[SerializeField]
	private float showFlagDelay = 0.1f;
	[SerializeField]
	private float showConfettiWinEffectDelay = 0f;	
	[SerializeField]
	private float showConfettiIdleEffectDelay = 0.25f;

	/// <summary>
	/// ShowThisScreen clears this before it runs InitGameOverUI. Opening the screen again without
	/// setting it true again skips all result processing, including the coin award.
	/// </summary>
	public bool IsGameOver = false;

	private void Awake()
	{
		PlayVideoButton.SetActive (false);
		// Paired with the removal in OnDestroy.
		OnOpen += ShowThisScreen;
		PlayVideoButton.SetActive (false);
	}

	private void Start()
	{
	}

	private void ShowThisScreen(BaseUI ui)
	{
		if(IsGameOver)
		{
			IsGameOver = false;
			InitGameOverUI();
		}
	}
	private void OnDestroy()
	{
		if(OnOpen != null)
		{
			OnOpen -= ShowThisScreen;
		}
	}

	/// <summary>
	/// GameUI is closed before base.Open. The retry tweener is enabled before CheckGuide, because
	/// the guide may switch it off again. Free-launch promotion and the share popup apply only when
	/// isClosePreScreen is true.
	/// </summary>
	public override void Open(bool isClosePreScreen = false)
	{
		if(UIManager.Get(UIScreens.GameUI).IsShow)
		{
			UIManager.Get(UIScreens.GameUI).Close();
		}
		base.Open(isClosePreScreen);
		UIManager.Instance.excessiveBlack.PlayReverse();
		VIPFunctionManager.Instance.gameFirstResurrection = true;
		if(isClosePreScreen)
		{
			// Relies on the enum order: any state up to Completed is raised to FullyComplete.
			// Otherwise, if a screenshot was captured on an old level, the share popup opens after
			// a 1 second delay.
			if(Profile.Instance.FirstLaunchState <= FirstLaunchStates.Completed)
			{
				Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
			}
			else if(DRAROLIXScreenShotManager.Instance.HasCapturePicture()
		        	&& DRAROLIXScreenShotManager.Instance.IsOldLevel())
			{
				StartCoroutine(DelayShowSharePicturePopup());
			}
		}
		m_retryTweener.enabled = true;
		CheckGuide(1.3f);
		if(ActivityManager.Instance.IsActivityTime && !ActivityManager.Instance.IsFinishActivity)
		{
			ActivityManager.Instance.SubmitCollect();
		}
		PlayerData.CanBuyCoinsByAd = true;

	}


	/// <summary>
	/// The first-game guide is shown only while it is unfinished and the name-change popup is
	/// missing or hidden. In that case the retry tweener is stopped so it does not animate under
	/// the guide.
	/// </summary>
	public void CheckGuide(float waitTime)
	{
		m_guideWaitTime = waitTime;

		if(!GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID))
		{
			if(UIManager.Get(UIScreens.NameChangePopup) == null
					|| !UIManager.Get(UIScreens.NameChangePopup).IsShow)
			{
				GuideManager.Instance.TryShowGuide (GuideManager.Instance.FIRST_GAME_GUIDE_ID, gameObject, m_homeButton, true, m_bottomTweener, false);
				m_retryTweener.enabled = false;
			}
		}
	}

	private IEnumerator DelayShowSharePicturePopup()
	{
		yield return new WaitForSeconds(1);
		UIManager.Get (UIScreens.SharePicturePopup).Open (false); 
	}

	private void ShowGoogleLeaderboard(GameObject obj)
	{
		SkyNet.ShowGoogleLeaderboard(Profile.Instance.TopScore);
	}

	/// <summary>
	/// The order matters. The render is hidden and the top score saved before Profile.GameOver, and
	/// only then is the render shown again. The scene type it returns is passed on to the
	/// screenshot step.
	/// </summary>
	public void InitGameOverUI()
	{
		if(FirstOpen)
		{
			LittleTileShow.gameObject.SetActive(false);
			FirstOpen = false;
			UIEventListener.Get(FightButton).onClick = FightGame;
		}
		BuddyGameOverRenderControl.Instance.Hide();
		PreviousTopScore = Profile.Instance.TopScore;
		Profile.Instance.GameOver();
		ResultSceneType rs = BuddyGameOverRenderControl.Instance.Show();

		IsFriendList = false;
		newOfferBuffer.gameObject.SetActive(true);
		overFriendList.IniteOverFriend();
		GameOver (rs);
	
	}

	void UpdateReplayOrFightBackButtonView()
	{
		// The fight-back button is shown only for an active challenge whose sender's fromID is not
		// a key in ChallengeSentToUsers.
		FightButton.SetActive(false);
		if (ChallengeManager.Instance.IsChallengeActivated &&
		    !ChallengeManager.ChallengeSentToUsers.ContainsKey(ChallengeManager.Instance.ActiveChallenge.fromID))
		{
			FightButton.SetActive(true);
		}
	}

    /// <summary>
    /// Coins are awarded first. The challenge state is set before the coroutine reads CurrentState
    /// after its delay. The coroutine's code up to its first yield runs inside StartCoroutine, so
    /// the stars and score value are set before the daily bonus, booster and mission calls that
    /// follow.
    /// </summary>
    public void GameOver(ResultSceneType rsType)
	{
		ShowLittleTitle();
	
		UpdateReplayOrFightBackButtonView();

		UpdateScoreChallengeView();

		CheckPlayTimesWithGun();
	
        StartCoroutine(RunShowResultAnimations(rsType));
		DailyBonusManager.Instance.CheckDailyReward(true);
	
		BoosterManager.Instance.ResetActiveBoosters();

		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.classic)
		{
			MissionManager.Instance.CheckMisisonFailed();
		}
		CheckCurrentNodeScore();
		if (OnGameOverEvent != null)
			OnGameOverEvent();

		DailyBonusManager.Instance.IsCurrentDailyBonusUpdated();
		
		Actor.Instance.ResetToStart(false);
		
		EnergyRefillPopup.IncreaseRunsForRefill();
		// Progress is submitted only for a logged-in player who earned at least one star.
		if(LLParseManagerOURS.Instance.LoginSuccess && MissionManager.Instance.CurrentMission.CurrentEarnStars > 0)
		{
			LLParseManagerOURS.Instance.LoginSubmitToServerInfo(true);
		}

    }

    IEnumerator RunShowResultAnimations(ResultSceneType rsType)
    {
        // In endless mode the wait stays at START_ANIMATION_DELAY. In classic mode it becomes the
        // duration that the star UI returns.
        float waitSeconds = START_ANIMATION_DELAY;
        float afterLastStarDelay = 0f;
		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.classic)
		{
	        StarController.gameObject.SetActive(true);
			waitSeconds = ShowOverStar(MissionManager.Instance.CurrentMission.CurrentEarnStars);
	       
	        if (MissionManager.Instance.CurrentMission.CurrentEarnStars > 0)
	        {
	            afterLastStarDelay = showFlagDelay;
	        }
		}
		else if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
		{
			StarController.gameObject.SetActive(false);
			// Endless mode shows the raw score. Classic mode sets the score through
			// SetCurrentScore, multiplied by the stars.
			scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore;
		}

        yield return new WaitForSeconds(waitSeconds);

        bool isWillSwitchState = UpdateImproveScore();
        if (RateMeManager.Instance.CheckSuccessfulRuns())
        {
            UIManager.Instance.OpenDialogYesNO("gui.rateme.text", "gui.rateme.title", "gui.button.yes", "gui.button.no", rate => { if (rate) SwrveActionManager.RateAppAction(); });
        }

        // Set earlier by UpdateScoreChallengeView, which ran before this coroutine was started.
        bool isChallengeWonState = (scoreChallengeControl.CurrentState == myScoreChallengeState.ChallengeWon);
        if (isWillSwitchState || isChallengeWonState)
		{
			if (isChallengeWonState)
			{
				scoreChallengeControl.ShowCurrentLabel();
				SoundsManager.Play("Fireworks");
			}
        }

		// Equivalent to "not an old level, or no capture yet". A screenshot is taken except when
		// an old level already has one, and a won challenge uses its own shot type.
		if (!DRAROLIXScreenShotManager.Instance.IsOldLevel() ||
            (DRAROLIXScreenShotManager.Instance.IsOldLevel() && !DRAROLIXScreenShotManager.Instance.HasCapturePicture()))
		{
			if (isChallengeWonState)
			{
				DRAROLIXScreenShotManager.Instance.TakeScreenShot(ShotType.ChallengeWon, rsType);
			}
			else
			{
				DRAROLIXScreenShotManager.Instance.TakeScreenShot(ShotType.RunComplete,rsType);
			}
		}
		// The screen recording plays 2 seconds after the screenshot step.
		yield return new WaitForSeconds(2f);
		ScreenRecordManager.Instance.PlayScreenRecord();

    }

    private void UpdateScoreChallengeView()
    {
		if (ChallengeManager.Instance.IsChallengeActivated)
        {
            portraitsRoot.SetActive(true);
            starsRoot.SetActive(false);

			var challenge = ChallengeManager.Instance.ActiveChallenge;
			// Both avatar callbacks build the sprite rectangle from the challenge avatar's current
			// texture position and the loaded texture's size. They can finish at any time after
			// this method returns.
			ChallengeManager.Instance.ActiveChallenge.UserTexture((texture) =>
			{
				Sprite avatarSprite = Sprite.Create(
                    (Texture2D)texture,
                    new Rect(ChallengeAvatar.sprite.textureRect.position, new Vector2(texture.width, texture.height)),
                    new Vector2(0.5f, 0.5f));
			    ChallengeAvatar.sprite = avatarSprite;
		    });

			LeaderboardManager.Instance.Player.LoadAvatar((texture) =>
			{
				Sprite avatarSprite = Sprite.Create(
                    (Texture2D)texture,
                    new Rect(ChallengeAvatar.sprite.textureRect.position, new Vector2(texture.width, texture.height)),
                    new Vector2(0.5f, 0.5f));
			    MyAvatar.sprite = avatarSprite;
			});


			// A win sends a positive callback, grants the reward and logs a mission Complete event
			// for Challenge. A loss sends a negative callback and grants the lose reward.
			if (challenge.AttachedMission.CompletedInCurrentSesion)
			{
				Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, true);
				DlogManager.DlogGameEvent (DlogManager.CHALLENGE_SUCCESS);
				challenge.PickReward();

				scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeWon;
				scoreChallengeControl.UpdateChallengeReward(challenge.Reward);
				MissionManager.Instance.LogEvent(MissionEventType.Complete, 1, MissionEventKey.Challenge);
			}
			else
			{
				Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, false);
				challenge.PickLooseReward();

				DlogManager.DlogGameEvent (DlogManager.CHALLENGE_FAILED);
				scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeLost;
			}
        }
        else
        {
            portraitsRoot.SetActive(false);
            starsRoot.SetActive(true);

			// Without a challenge, endless mode uses its own state and classic mode uses the
			// default.
			scoreChallengeControl.CurrentState = (GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
					? myScoreChallengeState.EndlessSatate : myScoreChallengeState.ScoreDefault;
        }
    }

	/// <summary>
	/// Keeps the best score per node. With 1200 stored, a run of 1500 replaces it, while a run of
	/// 900 leaves it unchanged.
	/// </summary>
	private void CheckCurrentNodeScore()
	{
		var profile = Profile.Instance;
		var nodeScore = profile.MapData.GetScoreForNode(profile.CurrentNode);
		if (nodeScore < profile.FullCurrentScore)
		{
			profile.MapData.SetScoreForNode(profile.CurrentNode, profile.FullCurrentScore);
		}
	}

	//NOTE: return 'true' if state will be changed
	private bool UpdateImproveScore()
	{
		bool isStateSwitched = false;

		if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.classic)
        {
			var newState = myScoreChallengeState.ScoreDefault;

			// Beating a previous top of 0 does not count. With a previous top of 1000 and a run of
			// 1200, the state becomes ImproveHighScore, and that takes priority over the star
			// checks.
			var isImproveTopScore = (Profile.Instance.FullCurrentScore > PreviousTopScore) && (PreviousTopScore != 0);
			if (isImproveTopScore)
            {
				if(Profile.Instance.TopScore > 0)
				{
					RateMeManager.Instance.IncreaseSuccessfulRuns();

				}
                newState = myScoreChallengeState.ImproveHighScore;
				DlogManager.DlogGameEvent (DlogManager.NEW_HIGHSCORE + "-" + Profile.Instance.TopScore);
			}
			else
			{
				var currentMission = MissionManager.Instance.CurrentMission;
				if(currentMission != null)
				{
					// Full stars win over the star-improvement check. ImproveStarResult needs more
					// than one attempt and more stars than before the run, for example 2 stars
					// after 1.
					if(currentMission.CurrentEarnStars == MissionManager.STARS_PER_NODE)
					{
						newState = myScoreChallengeState.ImproveLevelComplete;
					}
					else if(currentMission.CompleteAttempts > 1 && currentMission.CurrentEarnStars > currentMission.EarnStarsBeforRun)
					{
						newState = myScoreChallengeState.ImproveStarResult;
					}
				}
			}

			// Any state other than default is applied with fireworks, and the method reports true.
			if (newState != myScoreChallengeState.ScoreDefault)
			{
				scoreChallengeControl.SwitchState(newState, true);
				isStateSwitched = true;
				SoundsManager.Play("Fireworks");
			}
		}

		return isStateSwitched;
	}

	private void CheckPlayTimesWithGun()
	{
		// A per-gun run counter stored under the key prefix plus the gun ID. BuddyGun is never
		// counted. For other guns, a stored 0 becomes 1 and counts one successful run toward the
		// rating prompt, and later runs do not.
		int times = CustomPlayerPrefs.GetInt(Gun.PLAY_TIMES_WITH_GUN+GunViewController.Instance.CurrentGunID, 0);
		if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun)
		{
			CustomPlayerPrefs.SetInt(Gun.PLAY_TIMES_WITH_GUN+GunViewController.Instance.CurrentGunID, ++times);
		}
		if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun && times == 1)
		{
			RateMeManager.Instance.IncreaseSuccessfulRuns();
		}
	}


    public float ShowOverStar(int _starNum)
    {
        OverStarUI overstar = StarController.GetComponent<OverStarUI>();

        float showTime = overstar.UpdateStarUI(_starNum);
        SetCurrentScore(_starNum);
        return showTime;
    }

    public void SetCurrentScore(int stars)
    {
        // For example, a score of 500 with 3 stars shows 1500, and 0 stars shows 0.
        scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore * stars;
    }
    public void ShowLittleTitle()
    {
        int currCoin = Profile.Instance.CurrentCoins;
        // The bonus is rounded up. With 45 coins and a bonus of 0.1, ceil(4.5) = 5 is added, so
        // both labels show 50 and 50 goes into the total coins.
        int addCoin = Mathf.CeilToInt(currCoin * Profile.Instance.CoinNodeBonus);

        CoinsRewardBlue.text = (currCoin + addCoin) + string.Empty;
		CoinsRewardRed.text = (currCoin + addCoin) + string.Empty;
		Profile.Instance.Coins += currCoin + addCoin;
    }

    public void ShowMission(Sprite _missionicon, string _missioncontent, string _price)
    {
        // Depends on children named Icon, TextPrice and TextContent under Mission.
        Mission.FindChild("Icon").GetComponent<Image>().sprite = _missionicon;
        Mission.FindChild("TextPrice").GetComponent<Text>().text = _price;
        Mission.FindChild("TextContent").GetComponent<Text>().text = _missioncontent;
    }	

	private void StartPlayVideo(GameObject obj)
	{		
		ScreenRecordManager.Instance.PlayScreenRecord();
	}

	private void FightGame(GameObject obj)
	{
		// Opens the challenge screen for the first LeaderboardUser whose ParseUser ObjectId
		// matches the challenge sender. If no user matches, nothing happens.
		foreach (var user in LeaderboardManager.Instance.FriendBoard)
		{
			if(user is LeaderboardUser && (user as LeaderboardUser).ParseUser.ObjectId == ChallengeManager.Instance.ActiveChallenge.fromID)
			{
				GUIChallengeScreenControl.ShowScreenWithUser(user as LeaderboardUser, true);
				break;
			}
		}
	}
	/// <summary>
	/// Also hides the result render and the video button, which are left showing by the base close.
	/// </summary>
	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind(isSetCurrent);
		BuddyGameOverRenderControl.Instance.Hide();
		BuyPushManager.Instance.SetPushNumber();
		PlayVideoButton.SetActive (false);
	}
	public override void UpdateUI()
	{
		SingletonMonoBehaviour<FyberManager>.Instance.ShowInsertAD (InsertADFrom.GameoverUI);
		MultiplierManager.Instance.InitMultiplierInit();
		// Old offers are cleared before the star count is set and the offers are built again.
		newOfferBuffer.ClearOfferList();
		ScreenRecordManager.Instance.OverScreenRecord();
		Profile.Instance.JustStartGame = true;
		newOfferBuffer.StarNum = MissionManager.Instance.CurrentMission.CurrentEarnStars;
		newOfferBuffer.StartInitOffer();
		CheckFreeEnergy(true);
		GiftManager.Instance.CheckNeedOpenGiftPopup(ID);
		taskControl.SetTaskData();
	}

	private void CheckFreeEnergy(bool isOpen = true)
	{
		// Cancelling first leaves at most one pending call after repeated opens, and OnDisable
		// uses the same path to drop it. The call goes by method-name string, so renaming
		// GetFreeEnergys silently breaks it.
		CancelInvoke("GetFreeEnergys");
		if(isOpen)
		{
			Invoke("GetFreeEnergys", 0.5f);
		}
	}

	public override void OnDisable ()
	{
		CheckFreeEnergy(false);
		base.OnDisable ();
	}
	private void GetFreeEnergys()
	{
		Profile.Instance.CheckFreeEnergys(FreeEnergysCallBack);
	}

	private void FreeEnergysCallBack(bool isOk)
	{
		// The reward UI opens only when the energy check reports success.
		if(isOk)
		{
			Profile.Instance.OpenFreeEnergysRewardUI(this, UIScreens.GameOverUI, BoosterType.Energy, OnLineSetting.instance.FreeEnergy(), null);
		}
	}
	public override void OnEnable ()
	{
		base.OnEnable ();
		// The ad button is visible only if a video was already loaded when the screen was enabled.
		PlayADButton.SetActive (IRonAD.instance.IsVideoReady());
	}

	public void PlayAD()
	{
		if (!IRonAD.instance.CanPlayVideoAd ())
			return;
		// The button is hidden before the ad starts so it cannot be pressed twice. The reward is
		// half of this run's coins, cut to an integer: 45 gives 22, added both to the total and to
		// the run coins.
		PlayADButton.SetActive (false);
		IRonAD.instance.ShowRewardedVideo (() => {
				int Coins = (int)(Profile.Instance.CurrentCoins * .5f);
				Profile.Instance.Coins += Coins;
				Profile.Instance.CurrentCoins+= Coins;
				scoreChallengeControl.UpdateDistanceGold();
			
		});
	}
}
