/*
 * Runs the end-of-run result screen. Awake calls GameOver, and IsGameOverShowed lets the full
 * sequence run once per instance; later calls only refresh the button view. That sequence keeps
 * the previous top score, counts the screen, and settles challenge state and coins. It then starts
 * the result animations, checks whether a forced purchase is due, resets boosters and stores the
 * node's best score. Two persisted counters control the forced-purchase check: screens since the
 * last forced offer, and a threshold between 2 and 6. Event handlers are added in OnEnable and
 * removed in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIResultScreenControl : BaseUI
{
		#region custom vars
		private const string GOLD_TEXT_KEY = "gui.result.goldText";
		private const string LVL_TEXT_KEY = "gui.result.LvlText";
		private const string GUI_OFFER_REWARD_PATH = "GUIOfferReward";

		/// <summary>
		/// Preferences key for the threshold: how many result screens must pass before a forced
		/// purchase offer.
		/// </summary>
		private const string RESULT_SCREEN_OPENED = "gameOverShouldOpened";
		/// <summary>
		/// Preferences key for the number of result screens since the count was last reset.
		/// </summary>
		private const string CURRENT_RESULT_SCREEN_OPENED_TIMES = "gameoverOpendTimed";
		private const int MIN_GAMEOVERS_TO_OPEN = 2;
		private const int MAX_GAMEOVERS_TO_OPEN = 6;

		private const float START_ANIMATION_DELAY = 1f;
		private const float OFFER_SHOW_DELAY = -0.5f;

		public static event Action OnGameOverEvent;

		public static int GameOverOpenedTimes
		{
			get
			{
				// Falls back to the minimum of 2 when no threshold has been stored yet.
				return CustomPlayerPrefs.GetInt(RESULT_SCREEN_OPENED, MIN_GAMEOVERS_TO_OPEN);
			}
		}
		#endregion
		
		#region Unity properties
		[SerializeField]
		private float showConfettiIdleEffectDelay;
		[SerializeField]
		private float showConfettiWinEffectDelay;
		
		[SerializeField]
		private float showFlagDelay = 0.6f;
		[SerializeField]
		private float betweenOffersDelay = 0.1f;
		
		[SerializeField]
		private UIScreenIDEnum screenID;
		
		[SerializeField]
		private UIResultScoreChallengeControl scoreChallengeControl;
		
		[SerializeField]
		private GUICameraCell renderScene3DCell;
		
		[SerializeField]
		private GameObject offerButtonsList;
		#endregion
		
		#region Custom Properties
		
		private static int CurrentGameOverOpenedTimes
		{
			get { return CustomPlayerPrefs.GetInt(CURRENT_RESULT_SCREEN_OPENED_TIMES, 0); }
			// Stored through CustomPlayerPrefs, so the count survives between sessions.
			set { CustomPlayerPrefs.SetInt(CURRENT_RESULT_SCREEN_OPENED_TIMES, value, true); }
		}
		
		public bool IsScreenMoveAnimationsBlocked
		{
			get;
			set;
		}
		
		private bool isResultShared = false;
		private bool isResultAnimationDisabled = false;
		
		public bool IsOffersVisible
		{
			get;
			private set;
		}
		
		private bool IsResultAnimationDisabled
		{
			get
			{
				return isResultAnimationDisabled;
			}

			set
			{
				if(isResultAnimationDisabled != value)
				{
					isResultAnimationDisabled = value;
				}
			}
		}
		

		private float RetinaFactor
		{
			get
			{
				return tk2dSystem.IsRetina ? 2f : 1f;
			}
		}		
		
		private EffectControl fullStarsIdleEffectControl;
		private EffectControl FullStarsIdleEffectControl
		{
			get
			{
				return fullStarsIdleEffectControl;
			}
		}
		
		private EffectControl confettiWinEffectControl;
		private EffectControl ConfettiWinEffectControl
		{
			get
			{
				return confettiWinEffectControl;
			}
		}
		
		/// <summary>
		/// Set by the screen-transition handler and read by UpdateReplayOrFightBackButtonView.
		/// </summary>
		private bool IsGunsScreenPrevious
		{
			get;
			set;
		}
		
		/// <summary>
		/// Makes GameOver run its full sequence only once per instance.
		/// </summary>
		private bool IsGameOverShowed
		{
			get;
			set;
		}
		
		/// <summary>
		/// Top score taken before Profile.Instance.GameOver() runs; UpdateImproveScore compares the
		/// run's score against it.
		/// </summary>
		private int PreviousTopScore
		{
			get;
			set;
		}
		#endregion
		#region Mono
		private void OnEnable()
		{
			// Every handler added here is removed in OnDisable, so they don't pile up over enable
			// cycles.
			TapToReplayControl.OnReplayEvent += Handler_TapToReplayControl_OnReplayEvent;
			
			LLParseManager.OnLoginSuccessEvent += Handler_ParseManager_OnLoginSuccessEvent;
			LLParseManager.OnLogoutEvent += Handler_ParseManager_OnLogoutEvent;
			UIManager.Instance.OnChangeScreenTransitionStarted += Handler_GUIScreenManager_OnChangeScreenTransitionStarted;
			Offer.OnApplyOfferRewardEvent += Handler_Offer_OnApplyOfferRewardEvent;
			
			FyberManager.Instance.OnVideoAdFinished += GiveOfferReward;
		}

		private void OnDisable()
		{
			base.OnDisable();
			
			TapToReplayControl.OnReplayEvent -= Handler_TapToReplayControl_OnReplayEvent;
			
			LLParseManager.OnLoginSuccessEvent -= Handler_ParseManager_OnLoginSuccessEvent;
			LLParseManager.OnLogoutEvent -= Handler_ParseManager_OnLogoutEvent;
			UIManager.Instance.OnChangeScreenTransitionStarted -= Handler_GUIScreenManager_OnChangeScreenTransitionStarted;
			Offer.OnApplyOfferRewardEvent -= Handler_Offer_OnApplyOfferRewardEvent;
			
			FyberManager.Instance.OnVideoAdFinished -= GiveOfferReward;
		}

		private void Start()
		{
			UpdateGradients();
		}
		public static void UpdateOpenedResultScreensCount(bool isIncrease)
		{
			// Always resets the running count. Increasing raises the threshold by one within 2 to
			// 6 (threshold 3 becomes 4, 6 stays 6); otherwise it drops back to 2.
			CurrentGameOverOpenedTimes = 0;
			int firstGameOver = isIncrease ? Mathf.Clamp(GameOverOpenedTimes + 1, MIN_GAMEOVERS_TO_OPEN, MAX_GAMEOVERS_TO_OPEN) : MIN_GAMEOVERS_TO_OPEN;
			CustomPlayerPrefs.SetInt(RESULT_SCREEN_OPENED, firstGameOver, true);
		}

		public void BeforHideResultScreen()
		{
		}

		public void AfterShowResultScreen()
		{

			// Keeps the render camera from being shown or hidden until the replay event clears the
			// flag.
			IsScreenMoveAnimationsBlocked = true;
		}

		private void Awake()
		{
			GameOver();
		}
		#endregion
		
		public void GameOver()
		{

			Debug.Log("------------------GameOver----------------");
			
			if (this.IsGameOverShowed)
			{
				UpdateReplayOrFightBackButtonView();
				return;
			}
			
			PreviousTopScore = Profile.Instance.TopScore;
			
			this.UpdateTopRunners();
			
			this.IsGameOverShowed = true;
			// Must happen before ShowGameOverScore, because CheckForcePurchasesPopups inside it
			// compares this count with the threshold.
			CurrentGameOverOpenedTimes++;
			
			this.ShowGameOverScore();

			DailyBonusManager.Instance.IsCurrentDailyBonusUpdated();

			Profile.Instance.GameOver();
			
			Actor actor = Actor.Instance;
			actor.ResetToStart(false);
			
			offerButtonsList.SetActive(false);
			
			// A static event with no subscribers is null, hence the check.
			if (OnGameOverEvent != null) OnGameOverEvent();
			
			EnergyRefillPopup.IncreaseRunsForRefill();
			
			renderScene3DCell.RenderCamera = BuddyGameOverRenderControl.Instance.renderCamera;
			
			ParseStatistics.SaveAsync(true, false);
		}
		
		public void SetCurrentScore(int stars)
		{
			// Score shown is the run score times stars, e.g. 1200 × 3 = 3600.
			this.scoreChallengeControl.ScoreValue = Profile.Instance.CurrentScore * stars;
		}
		
		private void GiveOfferReward(bool finished)
		{
			// Logs an offer video event only when the ad ran to the end and was requested by an
			// offer.
			if(finished)
			{
				if(FyberManager.Instance.VideoFrom == VideoRequestFrom.Offer)
				{
					OfferManager.Instance.LogEvent(OfferEventType.Video, true);
				}
			}
		}

		private void Handler_ParseManager_OnLoginSuccessEvent()
		{
			this.UpdateTopRunners();
		}

		private void Handler_ParseManager_OnLogoutEvent()
		{
			this.UpdateTopRunners();
		}

		private void Handler_ShareButton_OnClick()
		{
			ShareResultManager.Instance.ShareResult();

			
		}

		private void Handler_FightBackButton_OnClick()
		{
			IsOffersVisible = false;
			
			foreach (User friendUser in LeaderboardManager.Instance.FriendBoard)
			{
				// Opens the challenge screen for the first leaderboard friend whose Parse ObjectId
				// matches the active challenge's sender; nothing happens when none matches.
				if(friendUser is LeaderboardUser && (friendUser as LeaderboardUser).ParseUser.ObjectId == ChallengeManager.Instance.ActiveChallenge.fromID)
				{
					GUIChallengeScreenControl.ShowScreenWithUser(friendUser as LeaderboardUser, true);
					break;
				}
			}
		}

		private void Handler_NextButton_OnClick()
		{
			
		}

		private void Handler_TapToReplayControl_OnReplayEvent(GameObject button)
		{
			IsScreenMoveAnimationsBlocked = false;
		}

		private void Handler_GUIScreenManager_OnChangeScreenTransitionStarted(UIScreens screen)
		{
			IsGunsScreenPrevious = true;
			UpdateReplayOrFightBackButtonView();
			
		}
				
		private void Handler_GUIScreenManager_OnScreenWasChangedOldNew(UIScreenIDEnum oldScreen, UIScreenIDEnum newScreen)
		{
			if (oldScreen == UIScreenIDEnum.GiftReward && screenID == newScreen)
			{
			}
		}
		
		private GUIOfferRewardControl CreateOfferRewardControl()
		{
			// Builds a new reward popup from a Resources prefab, parented to this screen at z -600
			// with unit scale; one is created per applied reward.
			GameObject prefab = (GameObject)Resources.Load(GUI_OFFER_REWARD_PATH, typeof(GameObject));
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.parent = gameObject.transform;
			go.transform.localPosition = new Vector3(0, 0, -600);
			go.transform.localScale = Vector3.one;
			return go.GetComponent<GUIOfferRewardControl>();
		}
		
		private void Handler_Offer_OnApplyOfferRewardEvent(OfferReward reward)
		{
			GUIOfferRewardControl offerControl = CreateOfferRewardControl();
			offerControl.ShowResultScreenReward(reward);
		}

		#region Custom methods

		private void ShowGameOverScore()
		{
			// Sets the challenge state first, because RunShowResultAnimations later reads
			// scoreChallengeControl.CurrentState.
			UpdateScoreChallengeView();
			UpdateReplayOrFightBackButtonView();

			if (Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
			{
			}
			
			UpdateScore();
			
			CheckPlayTimesWithGun();
			
			// Both coroutines run side by side.
			StartCoroutine(this.RunShowShowOffersAnimations());
			
			StartCoroutine(this.RunShowResultAnimations());
			
			CheckForcePurchasesPopups();	
			
			DailyBonusManager.Instance.CheckDailyReward(true);	
			
			// Reset active boosters
			BoosterManager.Instance.ResetActiveBoosters();
			
			if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark)
			{
				MissionManager.Instance.CheckMisisonFailed();
			}

			CheckCurrentNodeScore();
		}

		private IEnumerator RunShowShowOffersAnimations()
		{
			yield return new WaitForSeconds(Mathf.Max(0.5f, 0f));

		}
		
		private IEnumerator RunShowResultAnimations()
		{
			float waitSeconds = 0f;

			float afterLastStarDelay = 0f;

			// In mark mode the animations wait an extra showFlagDelay when the mission earned
			// stars, e.g. 1 + 0 + 0.6 = 1.6 seconds with the default.
			if(GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark)
			{
				Debug.LogError("=============="+MissionManager.Instance.CurrentMission.CurrentEarnStars);
				if(MissionManager.Instance.CurrentMission.CurrentEarnStars > 0)
					afterLastStarDelay = showFlagDelay;
			}
									
			yield return new WaitForSeconds(START_ANIMATION_DELAY + waitSeconds + afterLastStarDelay);
			
			bool isWillSwitchState = UpdateImproveScore();
			
			bool isChallengeWonState = scoreChallengeControl.CurrentState.Equals(myScoreChallengeState.ChallengeWon);
			
			// Effects play when a score improvement switched the state or the challenge was won;
			// each effect waits on its own delay.
			if (isWillSwitchState || isChallengeWonState)
			{
				if (isChallengeWonState)
				{
					this.scoreChallengeControl.ShowCurrentLabel();
					
					SoundsManager.Play("Fireworks");
				}
				
				StartCoroutine(ShowConfettiWinEffeft(showConfettiWinEffectDelay));
				
				StartCoroutine(ShowIdleStarsUpEffeft(showConfettiIdleEffectDelay));
			}
		}
		
		
	
		
		private void UpdateTopRunners()
		{
		}
		
		private void CheckCurrentNodeScore()
		{
			Profile profileInstance = Profile.Instance;
			int currentNode = profileInstance.CurrentNode;
			// Keeps the best score per node, e.g. stored 500 and run 800 stores 800, while stored
			// 900 stays.
			int currentNodeScore = profileInstance.MapData.GetScoreForNode(currentNode);
			
			int newScore = profileInstance.FullCurrentScore;
			if (currentNodeScore < profileInstance.FullCurrentScore)
			{
				profileInstance.MapData.SetScoreForNode(currentNode, newScore);
			}
		}
		
		private void UpdateReplayOrFightBackButtonView() 
		{
			if (!ChallengeManager.Instance.IsChallengeActivated && !IsGunsScreenPrevious && Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
			{
			}

			
			if (ChallengeManager.Instance.IsChallengeActivated && !ChallengeManager.ChallengeSentToUsers.ContainsKey(ChallengeManager.Instance.ActiveChallenge.fromID))
			{
			}
		}
		
		private void ShowResultScreenRenderCamera()
		{
			if (!IsScreenMoveAnimationsBlocked)
			{
				BuddyGameOverRenderControl.Instance.Show();
			}
		}
		
		private void HideResultScreenRenderCamera()
		{
			if (!IsScreenMoveAnimationsBlocked)
			{
				BuddyGameOverRenderControl.Instance.Hide();
			}
		}

		private void UpdateScoreChallengeView()
		{
			// This branch is also taken in endless mode without an activated challenge, and it
			// reads ActiveChallenge either way. The result is reported, the win or loss reward is
			// picked, and the matching state is set.
			if (ChallengeManager.Instance.IsChallengeActivated || GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
			{
				Challenge challenge = ChallengeManager.Instance.ActiveChallenge;
				
				if(challenge.AttachedMission.CompletedInCurrentSesion)
				{
					Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, true);
					DlogManager.DlogGameEvent(DlogManager.CHALLENGE_SUCCESS);
					challenge.PickReward();
					scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeWon;
					scoreChallengeControl.UpdateChallengeReward(challenge.Reward);
					MissionManager.Instance.LogEvent(MissionEventType.Complete, 1, MissionEventKey.Challenge);
				}
				else
				{
					Challenge.SendOurChallengeCallbackNotification(challenge.uniqueID, false);
					challenge.PickLooseReward();
					DlogManager.DlogGameEvent(DlogManager.CHALLENGE_FAILED);
					scoreChallengeControl.CurrentState = myScoreChallengeState.ChallengeLost;
				}
			}
			else
			{
				scoreChallengeControl.CurrentState = myScoreChallengeState.ScoreDefault;
			}
		}
		
		private void UpdateScore()
		{
			int coinsAmount = Profile.Instance.CurrentCoins;
			// Run coins are multiplied by the node bonus and rounded up, e.g. 45 × 1.1 = 49.5
			// gives 50.
			int finalCoinsAmount = Mathf.CeilToInt(coinsAmount * Profile.Instance.CoinNodeBonus);
			
			Profile.Instance.Coins += finalCoinsAmount;

		}
		
		private bool UpdateImproveScore()
		{
			bool isWillSwitchState = false;
			
			if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark)
			{
				myScoreChallengeState isImproveScore = myScoreChallengeState.ScoreDefault;
				
				// Counts as a new high score only against a nonzero previous top, so a player's
				// first recorded score never triggers it.
				if (Profile.Instance.FullCurrentScore > PreviousTopScore && PreviousTopScore != 0)
				{
					DlogManager.DlogGameEvent(DlogManager.NEW_HIGHSCORE);
					if (Profile.Instance.TopScore > 0)
					{
						RateMeManager.Instance.IncreaseSuccessfulRuns();
					}
					
					isImproveScore = myScoreChallengeState.ImproveHighScore;
				}
				else
				{
					Mission mission = MissionManager.Instance.CurrentMission;
					if (mission != null)
					{
						// Full stars mean the level is complete. Otherwise a star improvement
						// needs more than one attempt and more stars than before the run.
						if (mission.CurrentEarnStars == (MissionManager.STARS_PER_NODE))
						{
							isImproveScore = myScoreChallengeState.ImproveLevelComplete;
						}
						else if (mission.CompleteAttempts > 1 && mission.CurrentEarnStars > mission.EarnStarsBeforRun)
						{
							isImproveScore = myScoreChallengeState.ImproveStarResult;
						}
					}
					
				}
				
				
				// The returned flag tells RunShowResultAnimations whether to play the confetti.
				if (isImproveScore != myScoreChallengeState.ScoreDefault)
				{
					this.scoreChallengeControl.SwitchState(isImproveScore, true);
					isWillSwitchState = true;
					
					SoundsManager.Play("Fireworks");
				}
			}

			
			return isWillSwitchState;
		}
		
		private IEnumerator ShowIdleStarsUpEffeft(float delay)
		{
			yield return new WaitForSeconds(delay);
			this.FullStarsIdleEffectControl.Play();
		}
		
		private IEnumerator ShowConfettiWinEffeft(float delay)
		{
			yield return new WaitForSeconds(delay);
			this.ConfettiWinEffectControl.Play();
		}
		
		private void UpdateGradients()
		{
		}		
		
		private void CheckPlayTimesWithGun()
		{
			// BuddyGun runs are never counted. For other guns the count is increased first, so
			// playTimes == 1 means this is the first recorded run with that gun.
			int playTimes = CustomPlayerPrefs.GetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, 0);
			if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun)
			{
				CustomPlayerPrefs.SetInt(Gun.PLAY_TIMES_WITH_GUN + GunViewController.Instance.CurrentGunID, ++playTimes, true);
			}
			
			if (GunViewController.Instance.CurrentGunID != GunID.BuddyGun && playTimes == 1)
			{
				RateMeManager.Instance.IncreaseSuccessfulRuns();
			}
		}
		
		private void CheckForcePurchasesPopups()
		{
			// With threshold 2 and a count starting at 0, the third counted result screen gives 3
			// > 2 and triggers an offer, after which the count restarts at 0.
			if (UIResultScreenControl.CurrentGameOverOpenedTimes > UIResultScreenControl.GameOverOpenedTimes)
			{
				AbilityType powerupForMission = MissionManager.Instance.CurrentMission.PowerupForMission;
				ShootingGun currentWeapon = GunViewController.Instance.CurrentWeapon;
				PriceTierManager.PriceTier priceAmount = currentWeapon.NextUpgradePriceAmount;
				
				// Priority order is the weapon upgrade, then the mission power-up, then boosters,
				// then a random shop item. The weapon upgrade needs a level below 3 and enough
				// coins or gems for its price currency.
				if (currentWeapon.Level < 3
				    && ((priceAmount.Currency == InGameCurrencyType.Coins && Profile.Instance.Coins >= priceAmount.CurrencyAmoount)
				       || (priceAmount.Currency == InGameCurrencyType.Gems && Profile.Instance.Gems >= priceAmount.CurrencyAmoount)))
				{
					ForcePerkUpgrade();
				}
				else if (powerupForMission != AbilityType.None && AbilityManager.Instance.GetAbilityOfType(powerupForMission).CanMakeUpgrade) 
				{
					ForcePowerUp();
				}
				
				else if (BoosterManager.Instance.IsAnyBoosterActive())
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
			List<ShopItem> items = ShopManager.Instance.ItemsPurchases;
			List<UpgradableShopItem> upShopItems = new List<UpgradableShopItem>();
			
			
			// Collects upgradable items not yet at max level and picks one at random; Random.Range
			// with int bounds excludes the upper bound, and nothing is picked when the list is
			// empty.
			foreach (ShopItem item in items)
			{
				if (item is UpgradableShopItem && !(item as UpgradableShopItem).IsMaxLevelReached)
				{
					upShopItems.Add(item as UpgradableShopItem);
				}
			}
			
			if (upShopItems.Count > 0)
			{
				ForceUpgrade(upShopItems[UnityEngine.Random.Range(0, upShopItems.Count)]);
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
				else if (currentItem.ConnectedBooster != BoosterType.None)
				{
					if (!BoosterManager.Instance.IsBoosterUpgradedToMax(currentItem.ConnectedBooster))
					{
					}
				}
			}
		}
		
		private void ForcePowerUp()
		{
			ShopItem abilityShopItem = ShopManager.Instance.GetShopItemForAbility(MissionManager.Instance.CurrentMission.PowerupForMission);
			if (abilityShopItem is UpgradableShopItem)
			{
				UpgradableShopItem upItem = (UpgradableShopItem)abilityShopItem;
				if (upItem.ConnectedAbility != null && upItem.ConnectedAbility.MaxLevel != upItem.ConnectedAbility.Level)
				{
				}
			}
		}
		
		private void ForceBooster(BoosterType forceBooster = BoosterType.None)
		{
			BoosterType boosterToForce = BoosterType.None;
			// Checks BonusMultiplier, Headstart and AmmoBonus in that order and takes the first
			// active one that isn't maxed. Failing that it uses the parameter, and otherwise it
			// falls back to a shop item.
			if (BoosterManager.Instance.IsBoosterActive(BoosterType.BonusMultiplier)
			    && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.BonusMultiplier))
			{
				boosterToForce = BoosterType.BonusMultiplier;
			}
			else if (BoosterManager.Instance.IsBoosterActive(BoosterType.Headstart)
			         && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.Headstart))
			{
				boosterToForce = BoosterType.Headstart;
			}
			else if (BoosterManager.Instance.IsBoosterActive(BoosterType.AmmoBonus)
			         && !BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.AmmoBonus))
			{
				boosterToForce = BoosterType.AmmoBonus;
			}
			
			if (boosterToForce != BoosterType.None)
			{
				ShopItem item = ShopManager.Instance.GetShopItemForBooster(boosterToForce);
			}
			else if (forceBooster != BoosterType.None && !BoosterManager.Instance.IsBoosterUpgradedToMax(forceBooster))
			{
				ShopItem item = ShopManager.Instance.GetShopItemForBooster(forceBooster);
			}
			else
			{
				ForceShopItemToUpgrade();
			}
		}
		#endregion
		public override void UpdateUI()
		{
		}
}
