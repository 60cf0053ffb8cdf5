/*
 * Drives the end-of-run result screen. The first GameOver call snapshots the top score, sizes the
 * leaderboard list, counts the opening and calls ShowGameOverScore. That sets up the challenge or
 * stars view, credits coins with the node bonus, and starts two coroutines: one slides offer
 * buttons in, the other waits for the star animations and then switches the score panel to an
 * improvement or challenge-won state with confetti. IsGameOverShowed is set on that first call and
 * not cleared here, so later calls only refresh the replay/fight-back buttons and offer positions.
 * Two persisted counters decide when a forced-purchase check runs: openings since the last reset,
 * and a threshold kept between 2 and 6.
 */
using UnityEngine;
using ScoreChallengeState = myScoreChallengeState;
using System.Collections;
using System.Collections.Generic;

public class GUIResultScreenControl : GUIScreenControl 
{	
	/* CONST */
	
	private const string GOLD_TEXT_KEY = "gui.result.goldText";
	private const string LVL_TEXT_KEY = "gui.result.LvlText";

	private const string GUI_OFFER_REWARD_PATH = "GUIOfferReward";
	/// <summary>
	/// Preference key for the threshold, not a count: CheckForcePurchasesPopups runs its
	/// forced-purchase logic once the current opening count goes past this value.
	/// </summary>
	private const string RESULT_SCREEN_OPENED = "gameOverShouldOpened";
	/// <summary>
	/// Preference key for openings since the last reset; it is incremented in GameOver and zeroed
	/// after a forced-purchase check or by UpdateOpenedResultScreensCount.
	/// </summary>
	private const string CURRENT_RESULT_SCREEN_OPENED_TIMES = "gameoverOpendTimed";
	
	/// <summary>
	/// Bounds applied to the stored threshold by UpdateOpenedResultScreensCount; 2 is also the
	/// default when nothing is stored.
	/// </summary>
	private const int MIN_GAMEOVERS_TO_OPEN = 2;
	private const int MAX_GAMEOVERS_TO_OPEN = 6;

	private const float START_ANIMATION_DELAY = 1f;
	
	/// <summary>
	/// Negative by design of its use: RunShowShowOffersAnimations waits Max(-(-0.5), 0) = 0.5
	/// seconds, and any positive value here would give no wait at all.
	/// </summary>
	private const float OFFER_SHOW_DELAY = -0.5f;
	
	/* PUBLIC */
	
	[SerializeField] private float showFlagDelay = 0.6f;
	/// <summary>
	/// Added after the star fill animation only when at least one star was earned.
	/// </summary>
	[SerializeField] private float showConfettiIdleEffectDelay = 0;
	[SerializeField] private float showConfettiWinEffectDelay = 0;
	/// <summary>
	/// Multiplied by the loop index and accumulated in UpdateOfferButtons, so later buttons wait
	/// progressively longer.
	/// </summary>
	[SerializeField] private float betweenOffersDelay = 0.1f;
	
	[SerializeField] private UIScreenIDEnum screenID;
	
	[SerializeField] 
	private GUILeaderboardControl leaderboardControl = null;
	[SerializeField] 
	private GUIResultScoreChallengeControl scoreChallengeControl = null;
	[SerializeField] 
	private GUIResultStarsControl starsControl = null;
	[SerializeField] 
	private GUICameraCell renderScene3DCell = null;

	[SerializeField] 
	private GUICustomizableButton replayButton = null;		
	[SerializeField] 
	private GUICustomizableButton fightBackButton = null;
	[SerializeField] 
	private GUICustomizableButton nextButton = null;
	[SerializeField] 
	private GUICustomizableButton shareButton = null;	
	
	[SerializeField] private GUIControl topScoreList = null;
	[SerializeField] private GUIControl offerButtonsList = null;
	
	[SerializeField] private GUIPriceWithIcon coinsLabel = null;
	[SerializeField] private UnityEngine.GameObject starsRoot = null;
	[SerializeField] private UnityEngine.GameObject portraitsRoot = null;
	[SerializeField] private GUIUserAvatar myAvatar = null;
	[SerializeField] private GUIUserAvatar opponentAvatar = null;

	/// <summary>
	/// Walked from last to first in UpdateOfferButtons and the gift handler, so the last element
	/// animates first; BeforHideResultScreen walks it in normal order.
	/// </summary>
	[SerializeField] 
	private TweenPosition[] offerTweenPositions = null;

	[SerializeField] private GUIScrollViewWithGrid topScrollViewWithGrid = null;
	[SerializeField] private GUIScrollViewConterSetter topContentSetter = null;
	[SerializeField] private GUILayoutCell offerTopListCell = null;

	[SerializeField] private GUILayouter gradientsLayouter = null;
	
	[SerializeField] private UnityEngine.GameObject fullStarsIdleEffectParent = null;
	[SerializeField] private UnityEngine.GameObject cofettiWnParent = null;

	[SerializeField] private tk2dTextMesh lvlWithBonus;
	[SerializeField] private tk2dTextMesh coinsBonus;

	public static event System.Action OnGameOverEvent;
	
	/* PRIVATE */
		
	private bool isResultShared = false;

	/// <summary>
	/// Read only through IsResultAnimationDisabled, which also reports disabled whenever the
	/// current screen is not the game-over screen.
	/// </summary>
	private bool isResultAnimationDisabled = false;
	
	/// <summary>
	/// Created lazily by FullStarsIdleEffectControl on first access and reused afterwards.
	/// </summary>
	private EffectControl fullStarsIdleEffectControl = null;
	private EffectControl confettiWinEffectControl = null;

	public GUIResultScreenControl ()
	{
	}

	/* GET SET */
	
	public static int GameOverOpenedTimes
	{ 
		get 
		{
			// Returns the threshold; with nothing stored it is 2, so the first forced-purchase
			// check happens on the third opening.
			return CustomPlayerPrefs.GetInt( RESULT_SCREEN_OPENED, MIN_GAMEOVERS_TO_OPEN);
		}
	}

	private static int CurrentGameOverOpenedTimes
	{ 
		get 
		{ 
			return CustomPlayerPrefs.GetInt (CURRENT_RESULT_SCREEN_OPENED_TIMES, 0);
		} 
		set 
		{ 
			CustomPlayerPrefs.SetInt (CURRENT_RESULT_SCREEN_OPENED_TIMES, value, true);
		}
	}
	
	public bool IsScreenMoveAnimationsBlocked { set; get; }
	public  bool IsOffersVisible { get; private set; }

	private bool IsResultAnimationDisabled
	{
		get
		{
			// True when explicitly disabled by a popup or another screen, or when the UI manager's
			// current screen is anything other than the game-over screen.
			return isResultAnimationDisabled || UIManager.Instance.CurrentScreen.ID != UIScreens.GameOverUI;
		}
		set { if(isResultAnimationDisabled != value) { isResultAnimationDisabled = value; } }
	}

	/// <summary>
	/// Doubles the panel's unused space on retina devices so it is comparable with the cell rect in
	/// UpdateTopRunners.
	/// </summary>
	private float RetinaFactor { get { return tk2dSystem.IsRetina ? 2 : 1; } }

	private EffectControl FullStarsIdleEffectControl 
	{
		get 
		{									
			// First access creates the effect under fullStarsIdleEffectParent; every later access
			// returns the same instance.
			if(null == fullStarsIdleEffectControl)
				fullStarsIdleEffectControl = FullScreenFXManager.CreateEffectControl(FullScreenFXManager.CONFETTI_IDLE_EFFECT_PATH, fullStarsIdleEffectParent);
			
			return fullStarsIdleEffectControl;
		}
	}

	private EffectControl ConfettiWinEffectControl 
	{
		get 
		{							
			// Same lazy creation as the idle effect, parented under cofettiWnParent.
			if(null == confettiWinEffectControl)
				confettiWinEffectControl = FullScreenFXManager.CreateEffectControl(FullScreenFXManager.CONFETTI_WIN_EFFECT_PATH, cofettiWnParent);	
			return confettiWinEffectControl;
		}
	}


	/// <summary>
	/// When true, UpdateReplayOrFightBackButtonView hides the replay button.
	/// </summary>
	private bool IsGunsScreenPrevious { get; set; }
	/// <summary>
	/// Latch that separates the full first-time result setup in GameOver from the lighter refresh
	/// on later calls.
	/// </summary>
	private bool IsGameOverShowed { get; set; }

	/// <summary>
	/// Pre-run best score used by UpdateImproveScore to decide whether this run set a new high
	/// score.
	/// </summary>
	private int PreviousTopScore { get; set; }
		
	//-------------------------------------------------------------------------	
	
	
	/* MONO */
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// Each subscription here has a matching removal in OnDisable; base.OnEnable adds the
		// screen and popup events.
		fightBackButton.Button.OnClick += Handler_FightBackButton_OnClick;
		nextButton.Button.OnClick += Handler_NextButton_OnClick;
		shareButton.Button.OnClick += Handler_ShareButton_OnClick;
		TapToReplayControl.OnReplayEvent += Handler_TapToReplayControl_OnReplayEvent;
		
		LLParseManager.OnLoginSuccessEvent += Handler_ParseManager_OnLoginSuccessEvent;
		LLParseManager.OnLogoutEvent += Handler_ParseManager_OnLogoutEvent;
		
		UIManager.Instance.OnChangeScreenTransitionStarted += Handler_GUIScreenManager_OnChangeScreenTransitionStarted;
		
		Offer.OnApplyOfferRewardEvent += Handler_Offer_OnApplyOfferRewardEvent;

		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += GiveOfferReward;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
				
		nextButton.Button.OnClick -= Handler_NextButton_OnClick;
		fightBackButton.Button.OnClick -= Handler_FightBackButton_OnClick;
		shareButton.Button.OnClick -= Handler_ShareButton_OnClick;
		TapToReplayControl.OnReplayEvent -= Handler_TapToReplayControl_OnReplayEvent;
		
		LLParseManager.OnLoginSuccessEvent -= Handler_ParseManager_OnLoginSuccessEvent;
		LLParseManager.OnLogoutEvent -= Handler_ParseManager_OnLogoutEvent;
		
		UIManager.Instance.OnChangeScreenTransitionStarted -= Handler_GUIScreenManager_OnChangeScreenTransitionStarted;
		
		Offer.OnApplyOfferRewardEvent -= Handler_Offer_OnApplyOfferRewardEvent;

		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= GiveOfferReward;

	}
	
	private void Start()
	{
		// Gradient sprites are scaled once at start; later screen-size changes are not picked up.
		UpdateGradients();
	}	
	
	//-------------------------------------------------------------------------
	
	/* PUBLIC */
	
	public static void UpdateOpenedResultScreensCount(bool isIncrease)
	{
		// Resets the per-cycle count, then sets the threshold. On increase it is stored+1 clamped
		// to 2..6 (3 becomes 4, 6 stays 6); otherwise it drops back to 2.
		CurrentGameOverOpenedTimes = 0;
		
		int updatedCount = isIncrease ? Mathf.Clamp(GameOverOpenedTimes + 1, MIN_GAMEOVERS_TO_OPEN, MAX_GAMEOVERS_TO_OPEN) : MIN_GAMEOVERS_TO_OPEN;	
				
		
		CustomPlayerPrefs.SetInt( RESULT_SCREEN_OPENED,  updatedCount, true);
	}
	
	public void BeforHideResultScreen()
	{
		// Snaps back to their begin position the buttons with no linked offer, or with an invalid
		// non-gift offer. Because && binds tighter than ||, valid offers and gift offers keep
		// their current position.
		for(int i = 0; i < offerTweenPositions.Length; i++)
		{
			TweenPosition tweenPos = offerTweenPositions[i];
			GUIOfferButton offerBtn = tweenPos.gameObject.GetComponentInChildren<GUIOfferButton>();
				
			if (offerBtn != null && (offerBtn.LinkedOffer != null && !offerBtn.LinkedOffer.IsValid && offerBtn.LinkedOffer.OfferType != OfferType.Gift || offerBtn.LinkedOffer == null ) )
			{
				tweenPos.SetBeginStateImmediately();
			}
		}
	}
	
	public void AfterShowResultScreen()
	{
		IsScreenMoveAnimationsBlocked = true;
	}
	
	public void GameOver()
	{
		// Repeat calls skip scoring, rewards and counters and only re-evaluate the buttons and
		// slide offers in without stagger.
		if(IsGameOverShowed)
		{
			UpdateReplayOrFightBackButtonView();
			UpdateOfferButtons(false );
		}
		else
		{
			// Captured before Profile.Instance.GameOver() runs so the later comparison uses the
			// value from before this run is recorded.
			PreviousTopScore = Profile.Instance.TopScore;
						
			UpdateTopRunners();
			
			IsGameOverShowed = true;
			// Incremented before ShowGameOverScore because CheckForcePurchasesPopups compares this
			// count with the threshold.
			CurrentGameOverOpenedTimes++;

			ShowGameOverScore();
			
			SingletonMonoBehaviour<DailyBonusManager>.Instance.IsCurrentDailyBonusUpdated();
			
			Profile.Instance.GameOver();
			
			SingletonMonoBehaviour<Actor>.Instance.ResetToStart();
			
			// Both lists start hidden; the first press of the next button reveals them.
			topScoreList.HideImmediately();
			offerButtonsList.HideImmediately();
			
			if (OnGameOverEvent != null ) 
			{
				OnGameOverEvent();	
			}
			
			EnergyRefillPopup.IncreaseRunsForRefill();

			// Points the 3D render cell at the game-over character camera so the result scene is
			// drawn inside the UI.
			renderScene3DCell.RenderCamera = BuddyGameOverRenderControl.Instance.renderCamera;
			
			ParseStatistics.SaveAsync(true);
		}
		

	}
	
	//-------------------------------------------------------------------------
	public override void OnScreenShow(GUIScreen screen)
	{
		// Another screen showing marks animations disabled; this controller's own screen is
		// ignored so it does not disable itself.
		if(screen.ScreenID != screenID)
		{
			IsResultAnimationDisabled = true;
		}
	}
	
	public override void OnScreenHide(GUIScreen screen)
	{
		if(screen.ScreenID != screenID)
		{
			IsResultAnimationDisabled = false;
		}
	}
	
	/// <summary>
	/// Any popup disables animations until a popup hides, regardless of which popup it is.
	/// </summary>
	public override void OnPopupShow(GUIPopup popup)
	{
		IsResultAnimationDisabled = true;
	}
	
	public override void OnPopupHide(GUIPopup popup)
	{
		IsResultAnimationDisabled = false;
	}
	
	//-------------------------------------------------------------------------
	
	/* PUBLIC SET GET */

	public void SetCurrentScore(int stars)
	{
		// Score shown is the run score times the given stars, e.g. 1200 × 3 = 3600.
		scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore * stars;
		
	}

	/* PRIVATE */
	
	//-------------------------------------------------------------------------
	/* FYBER */

	private void GiveOfferReward(bool finished)
	{
	}
	
	//-------------------------------------------------------------------------
	
	/* HANDLER */
	
	//- PARSE
	
	private void Handler_ParseManager_OnLoginSuccessEvent()
	{
		UpdateTopRunners();
	}
	
	
	private void Handler_ParseManager_OnLogoutEvent()
	{
		UpdateTopRunners();
	}
	
	private void Handler_ShareButton_OnClick()
	{
	}
	
	private void Handler_FightBackButton_OnClick()
	{
		IsOffersVisible = false;
		foreach(User user in SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendBoard)
		{
			// Finds the friend whose object id matches the active challenge's sender and opens the
			// challenge screen for the first match; with no match the click only hides the offers.
			if(user is LeaderboardUser && (user as LeaderboardUser).ParseUser.ObjectId == SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.fromID)
			{
				GUIChallengeScreenControl.ShowScreenWithUser(user as LeaderboardUser, true);
				break;
			}
		}
	}

	private void LogOfferToTapJoy()
	{
	}
	
	private void Handler_NextButton_OnClick()
	{
		IsOffersVisible = false;
		
		// Two-step button: the first press reveals the top list and offers. The second unblocks
		// screen-move animations, plays the camera intro idle, completes the session tutorial when
		// needed, clears the active challenge and resets the actor.
		if(!topScoreList.IsShown)
		{
	
			topScoreList.Show();
			offerButtonsList.Show();
			LogOfferToTapJoy();
		}
		else
		{
			IsScreenMoveAnimationsBlocked = false;
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.PlayIntroIdleAnimation();
			
			if(Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
			{
				GUIFirstLaunchControl.SessionTutorialComplete();
			}						

			//Reset Current Active challenge
			SingletonMonoBehaviour<ChallengeManager>.Instance.SetActiveChallenge(null);	
			SingletonMonoBehaviour<Actor>.Instance.ResetToStart( true);
		}
	}
	
	private void Handler_TapToReplayControl_OnReplayEvent(GameObject button)
	{
		IsScreenMoveAnimationsBlocked = false;
	}	
	
	private void Handler_GUIScreenManager_OnChangeScreenTransitionStarted(UIScreens screen)
	{}
	
	

	private void Handler_GUIScreenManager_OnScreenWasChangedOldNew(UIScreenIDEnum oldScreen, UIScreenIDEnum newScreen)
	{
		// Only on the transition from the gift reward screen back to this screen: gift offer
		// buttons restart their tween from the begin state, so the slide-in plays again.
		if(oldScreen == UIScreenIDEnum.GiftReward && screenID == newScreen)
		{		
			for(int i = 0; i < offerTweenPositions.Length; i++)
			{
				TweenPosition tweenPos = offerTweenPositions[offerTweenPositions.Length - 1 - i];
				GUIOfferButton offerBtn = tweenPos.gameObject.GetComponentInChildren<GUIOfferButton>();

				if (offerBtn != null && offerBtn.LinkedOffer != null && offerBtn.LinkedOffer.OfferType == OfferType.Gift)
				{ 
					tweenPos.SetBeginStateImmediately();
					tweenPos.SetEndState(0.5f);
				}
			}
		}
	}
	
	private GUIOfferRewardControl CreateOfferRewardControl()
	{
		// Loads the reward prefab from Resources by name and parents the instance under this
		// object at unit scale, with a local z of -600.
		GameObject prefab = Resources.Load( GUI_OFFER_REWARD_PATH, typeof(GameObject)) as GameObject;
		GameObject prefabInstance = Instantiate(prefab) as GameObject;
				
		prefabInstance.transform.parent = this.gameObject.transform;
		
		prefabInstance.transform.localPosition = new Vector3(0f, 0f, -600f);
		prefabInstance.transform.localScale = Vector3.one;
		
		return prefabInstance.GetComponent<GUIOfferRewardControl>();
	
	}
	
	//-------------------------------------------------------------------------
	
	
	private void Handler_Offer_OnApplyOfferRewardEvent( OfferReward reward)
	{
		// Each applied reward creates a new reward control instance.
		GUIOfferRewardControl offerControl = CreateOfferRewardControl();
		offerControl.ShowResultScreenReward( reward );
	}	

	//-------------------------------------------------------------------------
	
	/* PRIVATE */
	
	private void ShowGameOverScore()
	{
		//----- VIEW -----
		UpdateScoreChallengeView();
		// Order matters: the challenge view sets scoreChallengeControl.CurrentState before
		// RunShowResultAnimations reads it, and UpdateScore credits coins before
		// CheckForcePurchasesPopups checks affordability.
		UpdateReplayOrFightBackButtonView();

		UpdateScore();
		CheckPlayTimesWithGun();
		StartCoroutine( RunShowShowOffersAnimations());
		StartCoroutine( RunShowResultAnimations());

		//------- CONSTRUCT OFFERS -----------------------------------------------------
				
		CheckForcePurchasesPopups();
		
		//----- DAILY BONUS-----
		SingletonMonoBehaviour<DailyBonusManager>.Instance.CheckDailyReward(true);
		
		// RESET BOOSTER
		SingletonMonoBehaviour<BoosterManager>.Instance.ResetActiveBoosters();
		
		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.campaign)
		{
			SingletonMonoBehaviour<MissionManager>.Instance.CheckMisisonFailed();
		}
		
		CheckCurrentNodeScore();
	}
	
	private IEnumerator RunShowShowOffersAnimations()
	{
		// Evaluates to 0.5 seconds; the offers then slide in with staggered delays.
		yield return new WaitForSeconds( Mathf.Max(-OFFER_SHOW_DELAY, 0) );
		UpdateOfferButtons(true);											
	}
	
	private IEnumerator RunShowResultAnimations()
	{
		float waitSeconds = 0;
		float afterLastStarDelay = 0;
		
		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.campaign)
		{
			// Campaign runs wait for the star fill animation; its returned duration feeds the
			// total wait. Example: 1 + 1.5 + 0.6 = 3.1 seconds when stars were earned.
			waitSeconds = starsControl.FillStarsWithAnimation(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars, 1f);
			if(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars > 0){
				afterLastStarDelay = showFlagDelay;
			}

		}
		
		yield return new WaitForSeconds(START_ANIMATION_DELAY + waitSeconds + afterLastStarDelay);
		
		// Called first because it may switch the score panel itself and play fireworks; the
		// challenge-won state was already set by UpdateScoreChallengeView.
		bool isWillSwitchState = UpdateImproveScore();
		bool isChallengeWonState = scoreChallengeControl.CurrentState == ScoreChallengeState.ChallengeWon;
		
		// Confetti only plays after a score or star improvement or a won challenge; each effect
		// has its own serialized delay.
		if(isWillSwitchState || isChallengeWonState)
		{
			if(isChallengeWonState)
			{
				scoreChallengeControl.ShowCurrentLabel();
				SoundsManager.Play("Fireworks");
				
			}
			
			StartCoroutine( ShowConfettiWinEffeft( showConfettiWinEffectDelay ) );
			StartCoroutine( ShowIdleStarsUpEffeft( showConfettiIdleEffectDelay ) );			
		}
	}	

	private void UpdateTopRunners()
	{
		// Usable height is the cell rect minus the scaled unused space. Example: 500 - 20×2 = 460
		// with 100-high cells gives 4.6, floored to 4.
		float viewHeight = offerTopListCell.RecievedRect.height 
			- topContentSetter.PanelUnusedSpace * RetinaFactor;		
				
		// Only logs; the code continues and may end with zero visible entries.
		if( viewHeight < topScrollViewWithGrid.CellHeight)
		{
			CustomDebug.LogError("Small size of topLisd cell");
		}
		
		float cells = viewHeight / topScrollViewWithGrid.CellHeight;						
		
		topContentSetter.ShowEntries = Mathf.FloorToInt( cells );
		topContentSetter.TotalEntries = leaderboardControl.GetCellsCount();				
		
		// With more entries than fit, the count drops by one when the fractional remainder is 0.5
		// or less. For example, 4.3 cells show 3 rows, while 4.6 cells keep 4. With fewer entries,
		// the count is capped at the total.
		if(topContentSetter.ShowEntries < topContentSetter.TotalEntries 
			&& topContentSetter.ShowEntries > 1 
			&& cells - topContentSetter.ShowEntries <= 0.5f
		)
		{
			topContentSetter.ShowEntries--;
		}
		else if(topContentSetter.ShowEntries > topContentSetter.TotalEntries)
		{
			topContentSetter.ShowEntries = topContentSetter.TotalEntries;
		}
		
		topContentSetter.ResizeScrollView();
	}
	
	private void CheckCurrentNodeScore()
	{
		Profile profile = Profile.Instance;
		
		// Keeps the best score per map node; a lower run never overwrites it.
		int storedScore = profile.MapData.GetScoreForNode(profile.CurrentNode);
		
		if(storedScore < profile.FullCurrentScore)
		{
			profile.MapData.SetScoreForNode(profile.CurrentNode, profile.FullCurrentScore);
		}
	}

	private void UpdateReplayOrFightBackButtonView()
	{
		// Defaults: replay visible and fight-back hidden; the checks below can only hide replay or
		// swap it for fight-back.
		replayButton.gameObject.SetActive(true);
		fightBackButton.gameObject.SetActive(false);
										
		if(
			GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless 
			|| SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated
			|| IsGunsScreenPrevious
			|| Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete
		)
		{
				replayButton.gameObject.SetActive(false);
		}
		
		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless 
		   || SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated)
		{
            // In endless or challenge mode, fight-back replaces replay unless a challenge was
            // already sent back to the active challenge's sender.
            if( !ChallengeManager.ChallengeSentToUsers.ContainsKey (
                SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.fromID))
            {
				replayButton.gameObject.SetActive(false);			
				fightBackButton.gameObject.SetActive(true);
			}
		}
	}

	private void ShowResultScreenRenderCamera()
	{
		// Both camera toggles do nothing while screen-move animations are blocked, which
		// AfterShowResultScreen sets.
		if(!IsScreenMoveAnimationsBlocked)
		BuddyGameOverRenderControl.Instance.Show();
	}

	private void HideResultScreenRenderCamera()
	{
		if(!IsScreenMoveAnimationsBlocked)
		BuddyGameOverRenderControl.Instance.Hide();
	}

	private void UpdateScoreChallengeView()
	{
		// Endless mode uses the portrait view, just like an active challenge.
		bool isChallengeActive = SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated || GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless;
		portraitsRoot.SetActive(isChallengeActive);
		starsRoot.SetActive(!isChallengeActive);
		
		if(isChallengeActive)
		{			
			Challenge challenge = SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge;
			
			// Avatar callbacks check that the avatar component still exists, since they can arrive
			// after it is destroyed.
			SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.UserTexture( (texture) => 
			                                    {
				if(opponentAvatar) 
				{
					opponentAvatar.UpdateAvatarTexture( texture );
				}
			}
			);
			

			SingletonMonoBehaviour<LeaderboardManager>.Instance.Player.LoadAvatar( ( texture ) => 
			                                   {
				if(myAvatar)
				{
					myAvatar.UpdateAvatarTexture( texture );
				}
			}
			);

			
			// A mission completed this session counts as a won challenge: a success notification
			// is sent, the reward is picked and shown, and a mission event is logged. Otherwise
			// the loss path picks the consolation reward.
			if(challenge.AttachedMission.CompletedInCurrentSesion)
			{					
				Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, true);
				DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
				challenge.PickReward();
				scoreChallengeControl.CurrentState = ScoreChallengeState.ChallengeWon;					
				scoreChallengeControl.UpdateChallengeReward(challenge.Reward);
				SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Complete, 1, MissionEventKey.Challenge);
				
			}
			else
			{
				Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, false);
				challenge.PickLooseReward();
				DlogManager.DlogGameEvent(DlogManager.CHALLENGE_FAILED);
				scoreChallengeControl.CurrentState = ScoreChallengeState.ChallengeLost;					
				
			}


		}
		else
		{
			scoreChallengeControl.CurrentState = ScoreChallengeState.ScoreDefault;			
		}
	}
	
	private void UpdateScore()
	{
		int currentCoins = Profile.Instance.CurrentCoins;
		// Bonus is rounded up and only the bonus is added to Profile coins; the label shows base
		// plus bonus. Example: 45 coins at 0.1 gives ceil(4.5) = 5, label 50, profile +5.
		int coinsWithBonuses = Mathf.CeilToInt( currentCoins * Profile.Instance.CoinNodeBonus );
		
		coinsLabel.SetPrice( (currentCoins + coinsWithBonuses).ToString(), false );
		// Both placeholders are replaced with the current node number.
		lvlWithBonus.text = LocalisationManager.Instance.GetTextByKey(LVL_TEXT_KEY).Replace("%tag_target%", Profile.Instance.CurrentNode.ToString()).Replace("%tag_number%", Profile.Instance.CurrentNode.ToString());
		coinsBonus.text = LocalisationManager.Instance.GetTextByKey(GOLD_TEXT_KEY).Replace("%tag_number%",currentCoins.ToString());
		Profile.Instance.Coins += coinsWithBonuses;
	}
	
	
	private bool UpdateImproveScore()
	{
		bool improve = false;
		
		if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.campaign)
		{
			ScoreChallengeState newState = ScoreChallengeState.ScoreDefault;
			
			// A previous top score of zero never counts as improved, so a player's first scored
			// run gives no high-score state.
			bool isScoreImprove = Profile.Instance.FullCurrentScore > PreviousTopScore 
									&& PreviousTopScore != 0;
			
			if(isScoreImprove)
			{						
				DlogManager.DlogGameEvent(DlogManager.NEW_HIGHSCORE);
				
				if(Profile.Instance.TopScore > 0)
				{
					SingletonMonoBehaviour<RateMeManager>.Instance.IncreaseSuccessfulRuns();
				}

				newState = ScoreChallengeState.ImproveHighScore;													
			}
			else
			{
				Mission currentMission = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission;
				
				if(currentMission != null)
				{
					// Priority: new high score, then all stars for the node, then more stars than
					// before the run on a repeated attempt.
					if(currentMission.CurrentEarnStars == MissionManager.STARS_PER_NODE)
					{
						newState = ScoreChallengeState.ImproveLevelComplete;
					}
					else if(currentMission.CompleteAttempts > 1 && currentMission.CurrentEarnStars > currentMission.EarnStarsBeforRun)
					{
						newState = ScoreChallengeState.ImproveStarResult;													
					}
				}
			}
			
			// Any non-default state switches the panel, plays fireworks and reports true so
			// confetti follows.
			if(newState != ScoreChallengeState.ScoreDefault)
			{
				scoreChallengeControl.SwitchState(newState, true);
				improve = true;
				SoundsManager.Play("Fireworks");
			}
		}
		
		return improve;
	}
	
	//- effects -
	
	private IEnumerator ShowIdleStarsUpEffeft( float delay)
	{
		yield return new WaitForSeconds( delay);	
		FullStarsIdleEffectControl.Play();
	}
	
	private IEnumerator ShowConfettiWinEffeft( float delay)
	{
		yield return new WaitForSeconds( delay );
		ConfettiWinEffectControl.Play();
	}
	
	/* PRIVATE OTHER */

	private float UpdateOfferButtons(bool isWithDelay)
	{
		IsOffersVisible = true;
		float totalDelay = 0;
	
		for(int i = 0; i < offerTweenPositions.Length; i++)
		{
				TweenPosition tweenPos = offerTweenPositions[offerTweenPositions.Length - 1 - i];
				GUIOfferButton offerBtn = tweenPos.gameObject.GetComponentInChildren<GUIOfferButton>();
				
				if (offerBtn != null && offerBtn.LinkedOffer != null )
				{
					if(offerBtn.LinkedOffer.IsValid || offerBtn.LinkedOffer.OfferType == OfferType.Gift)
					{
						if(isWithDelay)
						{
							// Delay accumulates i × step, and i advances even for skipped buttons.
							// With step 0.1 and all three shown, the delays are 0, 0.1 and 0.3.
							totalDelay += i * betweenOffersDelay;
						}

						tweenPos.SetEndState(totalDelay);
					}
				}
		}
		
		
		return totalDelay;
	}

	private void UpdateGradients()
	{
		foreach(tk2dSprite layerSprite in gradientsLayouter.GetComponentsInChildren<tk2dSprite>())
		{
			// Scales each sprite's x so its bounds span the screen width, e.g. width 1024 over
			// bounds 512 gives scale 2.
			layerSprite.transform.localScale = new Vector3(ScreenDimentions.Width / (layerSprite.GetBounds().size.x), 1, 1);
		}
	}
	
	private void CheckPlayTimesWithGun()
	{
		// Per-gun counter keyed by the gun id appended to the prefix; BuddyGun is never counted.
		int playTimes = CustomPlayerPrefs.GetInt(Gun.PLAY_TIMES_WITH_GUN + SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, 0);	
		
		if(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID != GunID.BuddyGun)
		{
			CustomPlayerPrefs.SetInt(Gun.PLAY_TIMES_WITH_GUN + SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,++playTimes, true);
		}
		
		// Counts as a successful run for the rate prompt only on the first recorded play with a
		// non-default gun.
		if(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID != GunID.BuddyGun && playTimes == 1)
		{
			SingletonMonoBehaviour<RateMeManager>.Instance.IncreaseSuccessfulRuns();
		}				
	}

	
	private void CheckForcePurchasesPopups()
	{
		// Runs once the count passes the threshold, e.g. the third opening with threshold 2, and
		// resets the count afterwards.
		if(CurrentGameOverOpenedTimes > GameOverOpenedTimes)
		{			
			
			AbilityType nextPowerUpForMission = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.PowerupForMission;			
			ShootingGun currentWeapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
			PriceTierManager.PriceTier gunUpgradePrice = currentWeapon.NextUpgradePriceAmount;
			
			if(
				currentWeapon.Level < 3 
				&& (
					(gunUpgradePrice.Currency == InGameCurrencyType.Coins && Profile.Instance.Coins >= gunUpgradePrice.CurrencyAmoount)
					|| (gunUpgradePrice.Currency == InGameCurrencyType.Gems && Profile.Instance.Gems >= gunUpgradePrice.CurrencyAmoount)
				)
				)
			{
				ForcePerkUpgrade();
			}			
			else if(
				nextPowerUpForMission != AbilityType.NONE 
				&& SingletonMonoBehaviour<AbilityManager>.Instance.GetAbilityOfType(nextPowerUpForMission).CanMakeUpgrade		
				)
			{
				ForcePowerUp();
			}
			else if(SingletonMonoBehaviour<BoosterManager>.Instance.IsAnyBoosterActive())
			{
				ForceBooster(BoosterType.BonusMultiplier);
			}
			else			
			{
				ForceShopItemToUpgrade();
			}
			
			CurrentGameOverOpenedTimes = 0;
		}		
	}
	
	private void ForceShopItemToUpgrade()
	{
		var shopItems = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;

		List<UpgradableShopItem> currentItems = new List<UpgradableShopItem>();
		
		foreach(var item in shopItems)
		{
			// Collects upgradable items not yet at max level; Random.Range with ints excludes the
			// upper bound, so any index in the list can be picked.
			if(item is UpgradableShopItem && !(item as UpgradableShopItem).IsMaxLevelReached)
			{
				currentItems.Add(item as UpgradableShopItem);
			}
		}
		
		if(currentItems.Count > 0)
		{

			ForceUpgrade(currentItems[ Random.Range(0, currentItems.Count) ]);
		}
	}
	
	private void ForcePerkUpgrade()
	{
		Debug.Log("perk upgrade forced");
	}
	
	private void ForceUpgrade(UpgradableShopItem currentItem)
	{
		if (currentItem != null)
		{
			if (currentItem.ConnectedAbility != null)
			{
				if (currentItem.ConnectedAbility.MaxLevel != currentItem.ConnectedAbility.Level)
				{
				}
			}
			else
			{
				if(currentItem.ConnectedBooster != BoosterType.None && !SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterUpgradedToMax(currentItem.ConnectedBooster))
				{
				}
			}
		}
	}
	
	private void ForcePowerUp()
	{
		ShopItem currentItem = SingletonMonoBehaviour<ShopManager>.Instance.GetShopItemForAbility(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.PowerupForMission);

		if (currentItem is UpgradableShopItem)
		{
			UpgradableShopItem upgradableShopItem = (UpgradableShopItem)currentItem;
			if (upgradableShopItem.ConnectedAbility != null)
			{
				if (upgradableShopItem.ConnectedAbility.MaxLevel != upgradableShopItem.ConnectedAbility.Level)
				{
				}
			}
		}
	}
	
	
	private void ForceBooster(BoosterType forceBooster = BoosterType.None)
	{

		BoosterType boosterType = BoosterType.None;

		// Prefers the first active, not-maxed booster in the order BonusMultiplier, Headstart,
		// AmmoBonus. It then falls back to the requested booster, and finally to a random shop
		// upgrade.
		if(SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterActive(BoosterType.BonusMultiplier) && !SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterUpgradedToMax(BoosterType.BonusMultiplier))
		{
			boosterType = BoosterType.BonusMultiplier;
		}
		else if(SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterActive(BoosterType.Headstart) && !SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterUpgradedToMax(BoosterType.Headstart))
		{
			boosterType = BoosterType.Headstart;			
		}
		else if(SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterActive(BoosterType.AmmoBonus) && !SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterUpgradedToMax(BoosterType.AmmoBonus))
		{
			boosterType = BoosterType.AmmoBonus;			
		}
		
		if(boosterType != BoosterType.None)
		{
			var shopItem = SingletonMonoBehaviour<ShopManager>.Instance.GetShopItemForBooster( boosterType );		
		}
		else if(forceBooster != BoosterType.None && !SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterUpgradedToMax(forceBooster))
		{
			var shopItem = SingletonMonoBehaviour<ShopManager>.Instance.GetShopItemForBooster( forceBooster );		
		}
		else
		{
			ForceShopItemToUpgrade();
		}
	}

}
