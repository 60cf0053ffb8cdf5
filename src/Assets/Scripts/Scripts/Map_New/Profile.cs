using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player's saved state: currencies, map progress, first launch state, run results and statistics.
/// </summary>
public class Profile : SingletonMonoBehaviour<Profile>
{
	private const string COINS_KEY = "Coins";
	private const string GEMS_KEY = "Gems";
	private const string TOP_SCORE_KEY = "TopScore";
	private const string FIRST_LAUNCH_STATE_KEY = "FirstLaunchState";
	private const string LOCAL_NOTIFICATIONS_KEY = "LocalNotificationsEnable";
	private const string CURRENT_OUTFIT_KEY = "CurrentOutfitID";
	private const string CURRENT_GUN_KEY = "CurrentGunID";
	private const string DASH_HINTS_KEY = "DashHintsCount";
	private const string CHICKEN_GUN_HINTS_KEY = "ChickenGunHintsCount";
	private const string TOTAL_RUN_SESSIONS_KEY = "TotalRunSessions";
	private const string TOTAL_RUNNING_TIME_KEY = "TotalRunningTime";
	private const string TOTAL_GAME_ACTIVE_TIME_KEY = "TotalGameActiveTime";
	private const string TUTORIAL_COMPLETED_KEY = "IsTutorialCompleted";
	private const string CHANGE_NAME_KEY = "HasChangeName";
	private const string LIVE_ABOUT_POPUP_KEY = "HasShowLiveAboutPopup";
	private const string FREE_ENERGYS_KEY = "HasFreeEnergys";
	private const string FIRST_OPEN_KEY = "FirstOpen";
	private const string FACEBOOK_LAST_USER_ID = "FACEBOOK_LAST_USER_ID";

	public static event Action OnCoinsChanged;
	public static event Action OnGemsChanged;
	public static event Action OnCurrentNodeChanged;
	public static event Action OnCurrentCoinsChanged;
	public static event Action OnCurrentScoreChanged;
	public static event Action OnTopScoreChanged;
	public static event Action<bool> OnLocalNotificationsEnabled;

	private MapData mapData;
	private int coins;
	private int gems;
	private int topScore;
	private int currentCoins;
	private int currentScore;
	private float scoreDistance;
	private float lastPassedDistance;
	private bool currencyChangeEventDelayed;
	private FirstLaunchStates firstLaunchState;
	private bool isLocalNotificationsEnable;
	private float totalGameActiveTime;
	private Dictionary<LevelComponentType, int> collisions = new Dictionary<LevelComponentType, int>();

	public int saveMeInGame;

	public MapData MapData
	{
		get
		{
			if (mapData == null)
			{
				mapData = new MapData();
				mapData.LoadMapData();
			}
			return mapData;
		}
	}

	public int Coins
	{
		get { return coins; }
		set
		{
			coins = value;
			CustomPlayerPrefs.SetInt(COINS_KEY, coins, true);
			if (!currencyChangeEventDelayed && OnCoinsChanged != null)
			{
				OnCoinsChanged();
			}
		}
	}

	public int Gems
	{
		get { return gems; }
		set
		{
			gems = value;
			CustomPlayerPrefs.SetInt(GEMS_KEY, gems, true);
			if (!currencyChangeEventDelayed && OnGemsChanged != null)
			{
				OnGemsChanged();
			}
		}
	}

	public int TotalCoins { get { return Coins; } }

	public bool CurrencyChangeEventDelayed
	{
		get { return currencyChangeEventDelayed; }
		set
		{
			currencyChangeEventDelayed = value;
			if (!value)
			{
				Coins = coins;
				Gems = gems;
			}
		}
	}

	public int CurrentNode
	{
		get { return MapData.CurrentNode; }
		set
		{
			if (MapData.CurrentNode != value)
			{
				MapData.CurrentNode = value;
				if (OnCurrentNodeChanged != null)
				{
					OnCurrentNodeChanged();
				}
			}
		}
	}

	public int AvailableNode
	{
		get { return MapData.AvailableNode; }
		set { MapData.AvailableNode = value; }
	}

	public int CurrentZone
	{
		get { return MapData.CurrentZone; }
		set { MapData.CurrentZone = value; }
	}

	public int AvailableZone
	{
		get { return MapData.AvailableZone; }
		set { MapData.AvailableZone = value; }
	}

	public int GlobalScore { get { return MapData.GlobalScore; } }

	public FirstLaunchStates FirstLaunchState
	{
		get { return firstLaunchState; }
		set
		{
			firstLaunchState = value;
			CustomPlayerPrefs.SetEnumValue(FIRST_LAUNCH_STATE_KEY, value, true);
		}
	}

	public int TopScore
	{
		get { return topScore; }
		set
		{
			if (topScore != value)
			{
				topScore = value;
				CustomPlayerPrefs.SetInt(TOP_SCORE_KEY, topScore, true);
				if (OnTopScoreChanged != null)
				{
					OnTopScoreChanged();
				}
			}
		}
	}

	public int HighScore { get { return TopScore; } }

	public int CurrentCoins
	{
		get { return currentCoins; }
		set
		{
			currentCoins = value;
			if (OnCurrentCoinsChanged != null)
			{
				OnCurrentCoinsChanged();
			}
		}
	}

	public int CurrentScore
	{
		get { return currentScore; }
		set
		{
			if (currentScore != value)
			{
				currentScore = value;
				if (OnCurrentScoreChanged != null)
				{
					OnCurrentScoreChanged();
				}
			}
		}
	}

	public int FullCurrentScore { get { return CurrentScore; } }

	// level bonus: +1% of collected coins per node ("Level N bonus: +N%")
	public float CoinNodeBonus { get { return CurrentNode * 0.01f; } }

	public int CurrentMaxMultiplier { get; set; }

	public bool IsLocalNotificationsEnable
	{
		get { return isLocalNotificationsEnable; }
		set
		{
			isLocalNotificationsEnable = value;
			CustomPlayerPrefs.SetBool(LOCAL_NOTIFICATIONS_KEY, value, true);
			if (OnLocalNotificationsEnabled != null)
			{
				OnLocalNotificationsEnabled(value);
			}
		}
	}

	public int ActionsCount { get; set; }
	public int SuperCrashCount { get; set; }
	public int GunShootCount { get; set; }
	public int AmmoButtonVisibleCount { get; set; }
	public int AmmoButtonClickedCount { get; set; }

	public int TotalRunSessions
	{
		get { return CustomPlayerPrefs.GetInt(TOTAL_RUN_SESSIONS_KEY); }
		private set { CustomPlayerPrefs.SetInt(TOTAL_RUN_SESSIONS_KEY, value, true); }
	}

	public float TotalRunningTime
	{
		get { return PlayerPrefs.GetFloat(TOTAL_RUNNING_TIME_KEY); }
		private set { PlayerPrefs.SetFloat(TOTAL_RUNNING_TIME_KEY, value); }
	}

	public float TotalGameActiveTime { get { return totalGameActiveTime; } }

	public bool IsLastRunWasPositive { get; private set; }

	public bool IsTutorialCompleted
	{
		get { return CustomPlayerPrefs.GetBool(TUTORIAL_COMPLETED_KEY); }
		set { CustomPlayerPrefs.SetBool(TUTORIAL_COMPLETED_KEY, value, true); }
	}

	public bool HasChangeName
	{
		get { return CustomPlayerPrefs.GetBool(CHANGE_NAME_KEY); }
		set { CustomPlayerPrefs.SetBool(CHANGE_NAME_KEY, value, true); }
	}

	public int HasShowLiveAboutPopup
	{
		get { return CustomPlayerPrefs.GetInt(LIVE_ABOUT_POPUP_KEY); }
		set { CustomPlayerPrefs.SetInt(LIVE_ABOUT_POPUP_KEY, value, true); }
	}

	public bool JustStartGame { get; set; }
	public bool LockNewNode { get; set; }
	public bool HasVideoSaveMeInRun { get; set; }
	public int VideoResurrectionNum { get; set; }
	public bool HasFreeEnergys
	{
		get { return CustomPlayerPrefs.GetBool(FREE_ENERGYS_KEY); }
		set { CustomPlayerPrefs.SetBool(FREE_ENERGYS_KEY, value, true); }
	}
	public bool HasRamboReward { get; set; }
	public bool closeGoogleFunction { get; set; }
	public bool LockHeroesUI { get; set; }
	public bool OlympicGames { get; set; }

	public UIScreens SaveMeUIScreens { get { return UIScreens.SecondChancePopup; } }

	protected override void Awake()
	{
		base.Awake();
		coins = CustomPlayerPrefs.GetInt(COINS_KEY);
		gems = CustomPlayerPrefs.GetInt(GEMS_KEY);
		topScore = CustomPlayerPrefs.GetInt(TOP_SCORE_KEY);
		firstLaunchState = CustomPlayerPrefs.GetEnumValue(FIRST_LAUNCH_STATE_KEY, FirstLaunchStates.FistLaunch);
		isLocalNotificationsEnable = CustomPlayerPrefs.GetBool(LOCAL_NOTIFICATIONS_KEY, true);
		totalGameActiveTime = PlayerPrefs.GetFloat(TOTAL_GAME_ACTIVE_TIME_KEY);
		GUIMapLevelsControllerNew.OnMapDecorInitialize += LoadMissions;
	}

	// the missions load with the profile, once the map that holds their nodes is built (their progress reads its zones)
	private void LoadMissions()
	{
		GUIMapLevelsControllerNew.OnMapDecorInitialize -= LoadMissions;
		SingletonMonoBehaviour<MissionManager>.Instance.OnLoad();
	}

	private void Update()
	{
		totalGameActiveTime += Time.unscaledDeltaTime;

		Actor actor = Actor.InstanceIfExist;
		if (actor == null || GameStateMachine.Instance.CurrentState != GameState.IsRunning)
		{
			return;
		}
		float passedDistance = actor.PassedDistance;
		if (passedDistance > lastPassedDistance)
		{
			MultiplierManager multiplierManager = MultiplierManager.InstanceIfExist;
			scoreDistance += (passedDistance - lastPassedDistance) * (multiplierManager != null ? Mathf.Max(1, multiplierManager.CurrentMultiplier) : 1);
			CurrentScore = Mathf.FloorToInt(scoreDistance);
		}
		lastPassedDistance = passedDistance;
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			SaveActiveTime();
		}
	}

	private void OnApplicationQuit()
	{
		SaveActiveTime();
	}

	private void SaveActiveTime()
	{
		PlayerPrefs.SetFloat(TOTAL_GAME_ACTIVE_TIME_KEY, totalGameActiveTime);
		CustomPlayerPrefs.Save();
	}

	public bool IsEnoughCoins(int amount)
	{
		return Coins >= amount;
	}

	public bool IsEnoughGems(int amount)
	{
		return Gems >= amount;
	}

	public void SpendCoinsWithAmount(int amount)
	{
		Coins -= amount;
	}

	public void ChangeCoinsAmountToValue(int value)
	{
		Coins = value;
	}

	public void ChangeGemsAmountToValue(int value)
	{
		Gems = value;
	}

	public int GetNodeCompletedStarsForNode(int node)
	{
		return MapData.GetNodeCompletedStarsForNode(node);
	}

	public void SetNodeCompletedStarsForNodeNumber(int stars, int node)
	{
		MapData.SetNodeCompletedStarsForNodeNumber(stars, node);
	}

	public void UnlockNextNode()
	{
		AvailableNode = Mathf.Min(Mathf.Max(AvailableNode, CurrentNode + 1), MapData.MAX_NODE);
	}

	public void UnlockNextZone(int zone, int firstNodeOfZone)
	{
		AvailableZone = Mathf.Max(AvailableZone, zone);
		AvailableNode = Mathf.Max(AvailableNode, firstNodeOfZone);
	}

	public bool FunctionSwitchByNode(int node)
	{
		return AvailableNode >= node;
	}

	public void ResetState()
	{
		CurrentScore = 0;
		CurrentCoins = 0;
		scoreDistance = 0f;
		lastPassedDistance = 0f;
		CurrentMaxMultiplier = 0;
		ActionsCount = 0;
		SuperCrashCount = 0;
		GunShootCount = 0;
		AmmoButtonVisibleCount = 0;
		AmmoButtonClickedCount = 0;
		HasVideoSaveMeInRun = false;
		saveMeInGame = 0;
		collisions.Clear();
	}

	public void GameOver()
	{
		IsLastRunWasPositive = FullCurrentScore > TopScore;
		if (IsLastRunWasPositive)
		{
			TopScore = FullCurrentScore;
		}
		TotalRunSessions++;
		if (Actor.InstanceIfExist != null)
		{
			TotalRunningTime += Actor.Instance.RunningTime;
		}
		SaveActiveTime();
	}

	public void UpdateGame()
	{
		if (OnCoinsChanged != null)
		{
			OnCoinsChanged();
		}
		if (OnGemsChanged != null)
		{
			OnGemsChanged();
		}
		if (OnCurrentNodeChanged != null)
		{
			OnCurrentNodeChanged();
		}
	}

	public void AddCollision(LevelComponentType componentType)
	{
		int count;
		collisions.TryGetValue(componentType, out count);
		collisions[componentType] = count + 1;
	}

	public OutfitID GetCurrentOutfitID()
	{
		return CustomPlayerPrefs.GetEnumValue(CURRENT_OUTFIT_KEY, OutfitID.BuddyGun);
	}

	public void SetCurrentOutfitID(OutfitID outfitID)
	{
		CustomPlayerPrefs.SetEnumValue(CURRENT_OUTFIT_KEY, outfitID, true);
	}

	public GunID GetCurrentGunID()
	{
		return CustomPlayerPrefs.GetEnumValue(CURRENT_GUN_KEY, GunID.BuddyGun);
	}

	public void SetCurrentGunID(GunID gunID)
	{
		CustomPlayerPrefs.SetEnumValue(CURRENT_GUN_KEY, gunID, true);
	}

	public int GetDashHintsCount()
	{
		return CustomPlayerPrefs.GetInt(DASH_HINTS_KEY);
	}

	public void IncreaseDashHintsCount()
	{
		CustomPlayerPrefs.SetInt(DASH_HINTS_KEY, GetDashHintsCount() + 1, true);
	}

	public int GetChickenGunHintsCount()
	{
		return CustomPlayerPrefs.GetInt(CHICKEN_GUN_HINTS_KEY);
	}

	public void IncreaseChickenGunHintsCount()
	{
		CustomPlayerPrefs.SetInt(CHICKEN_GUN_HINTS_KEY, GetChickenGunHintsCount() + 1, true);
	}

	// the facebook user id is kept from login until logout
	public bool FirstLoginFacebook()
	{
		return !string.IsNullOrEmpty(CustomPlayerPrefs.GetString(FACEBOOK_LAST_USER_ID));
	}

	// returns whether the game is opened for the first time; passing false marks it as opened
	public bool FirstOpen(bool isFirstOpen)
	{
		bool result = IsFirstOpenGame();
		if (!isFirstOpen)
		{
			CustomPlayerPrefs.SetBool(FIRST_OPEN_KEY, true, true);
		}
		return result;
	}

	public bool IsFirstOpenGame()
	{
		return !CustomPlayerPrefs.GetBool(FIRST_OPEN_KEY);
	}

	public bool IsSaveMeUI(UIScreens screen)
	{
		return screen == SaveMeUIScreens;
	}

	// gives the free energy gift unless it was had (its reward screen sets HasFreeEnergys)
	public bool CheckFreeEnergys(Action<bool> callback)
	{
		if (HasFreeEnergys)
		{
			return false;
		}
		if (callback != null)
		{
			callback(true);
		}
		return true;
	}

	public void OpenFreeEnergysRewardUI(BaseUI current, UIScreens oldUI, BoosterType boosterType, int count, Action callbackFinish = null)
	{
		if (UIRelationshipMaintenance.CanOpenUI(current, UIScreens.GiftRewardScreenUI, ui => OpenFreeEnergysRewardUI(ui, oldUI, boosterType, count, callbackFinish)))
		{
			OpenRewardScreen(oldUI, new OfferRewardBooster(0f, boosterType, count), boosterType == BoosterType.Energy, callbackFinish);
		}
	}

	public void OpenSystemRewardUI(BaseUI current, UIScreens oldUI)
	{
		if (UIRelationshipMaintenance.CanOpenUI(current, UIScreens.GiftRewardScreenUI, ui => OpenSystemRewardUI(ui, oldUI)))
		{
			OpenRewardScreen(oldUI, null, false, null);
		}
	}

	private void OpenRewardScreen(UIScreens oldUI, OfferReward reward, bool freeEnergy, Action callbackFinish)
	{
		GiftRewardScreenUI screen = UIManager.Get(UIScreens.GiftRewardScreenUI) as GiftRewardScreenUI;
		screen.oldUI = oldUI;
		screen.freeEnergy = freeEnergy;
		screen.callbackFinish = callbackFinish;
		screen.RewardControl.bonusReward = reward;
		screen.Open(false);
	}
}
