/*
 * Runs the pre-level lobby screen: Open narrows the 3D camera to the top 92% of the screen, resets
 * the lobby scene, schedules a buy prompt and fills the friend slots for the current node. The
 * play button hands off to UIManager.PlayStart, and its result is stored in lockScene and IsPlay.
 * lockScene blocks the upgrade button until UpdateUI clears it. IsPlay decides on close whether
 * the screen recording is discarded. UpdateUI applies the node-3 feature switch and, once
 * ContinueGame has been set, shows the map and waits for textures before refreshing missions.
 * Screen recording is started through EnableVideo and reported back through a one-shot SDK
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class GameStarUI : BaseUI
{
	[SerializeField]
	private GameObject buttonPlay;
	[SerializeField]
	private GameObject buttonUpgrade;
	[SerializeField]
	private Text textGunName;
	[SerializeField]
	private QuickPurchasesController quickPurchasesController;
	[SerializeField]
	private PlayerData[] playerData;

	[SerializeField]
	private GameObject enableVideo;

	[SerializeField]
	private GameObject RedDotImage;
	[SerializeField]
	private GameObject VideoImage;

	/// <summary>
	/// Set when PlayStart succeeds and read by PlayUpgrade to refuse opening the heroes screen;
	/// only UpdateUI sets it back to false.
	/// </summary>
	private bool lockScene = false;
	/// <summary>
	/// Stops repeated EnableVideo taps from starting the recorder twice; cleared by the 2-second
	/// delayed call, by EnableScreenRecordState or by Open.
	/// </summary>
	private bool enableVideoLock = false;
	/// <summary>
	/// Holds whether the last PlayStart returned true, so CloseAndNoOpenPreWind keeps the recording
	/// instead of discarding it; reset on every close.
	/// </summary>
	private bool IsPlay = false;

	/// <summary>
	/// Only the ContinueGame setter writes this and nothing in this class clears it, so UpdateUI
	/// takes the map path on every refresh until it is set to false.
	/// </summary>
	private bool continueGame = false;

	void Awake()
	{
		enableVideo.SetActive(false);
	}

	void Start ()
	{
		UIEventListener.Get(buttonPlay).onClick += PlayStart;
		UIEventListener.Get(buttonUpgrade).onClick += PlayUpgrade;

		this.textGunName.text = LocalisationManager.Instance.GetTextByKey(GunViewController.Instance.CurrentWeapon.GunName);

		RedDotImage.gameObject.SetActive(false);
	}

	private void EnableVideo(GameObject obj)
	{
		// Broadcast buttons are turned off on every call, including taps ignored by the lock.
		UIManager.Instance.SetBroadcastLiveButtons(false);

		if(!enableVideoLock)
		{
			Debug.LogError("EnableVideo 2.0");

			enableVideoLock = true;

			RedDotImage.gameObject.SetActive(false);
			VideoImage.gameObject.SetActive(true);

			// Removing before adding keeps at most one subscription, even when EnableVideo runs
			// again before the SDK answers.
			SkyNetSDKController.EnableScreenRecordState -= EnableScreenRecordState;
			SkyNetSDKController.EnableScreenRecordState += EnableScreenRecordState;

			ScreenRecordManager.Instance.IniteScreenRecord();
		}


		// Scheduled outside the lock check, so every tap, even an ignored one, queues another
		// unlock 2 seconds later.
		Scheduler.Instance.CallMethodWithDelay(this, () => {
			enableVideoLock = false;
		}, 2f);

	}

	/// <summary>
	/// One-shot SDK result handler: it unsubscribes itself and marks recording as started whatever
	/// the state. True switches to the red-dot icon and the startRecord state; false restores the
	/// video icon.
	/// </summary>
	private void EnableScreenRecordState(bool state)
	{
		Debug.LogError("EnableVideo 1.0 EnableScreenRecordState:" + state);
		enableVideoLock = false;
		ScreenRecordManager.Instance.isStartRecording = true;
		UIManager.Instance.SetBroadcastLiveButtons(false);

		SkyNetSDKController.EnableScreenRecordState -= EnableScreenRecordState;
		if(state)
		{
			Debug.LogError("EnableVideo 2.0 EnableScreenRecordState:" + state);
			ScreenRecordManager.Instance.CurrentState = RecordState.startRecord;
			RedDotImage.gameObject.SetActive(true);
			VideoImage.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("EnableVideo 3.0 EnableScreenRecordState:" + state);
			RedDotImage.gameObject.SetActive(false);
			VideoImage.gameObject.SetActive(true);
		}

	}

	private void ShowVideoButton()
	{
		// Only touches the icons while the recorder is idle, so an active recording keeps the
		// icons set by the callback.
		if(ScreenRecordManager.Instance.CurrentState == RecordState.None)
		{
			enableVideo.gameObject.SetActive(ScreenRecordManager.Instance.ShowScreenRecordButton && !BroadCastManager.Instance.isStartBroadcast);
			RedDotImage.gameObject.SetActive(false);
			VideoImage.gameObject.SetActive(true);
		}
	}

	private void PlayStart(GameObject obj)
	{
		// One call result feeds both flags: true locks the upgrade button and keeps the recording
		// on close.
		lockScene = IsPlay = UIManager.Instance.PlayStart(FreeEnergysCallBack,"play",GetComponentInChildren<ButtonTextWithObject>(), false, false);

	}

	public override string GetNavigationbarTitle ()
	{
		string str = base.GetNavigationbarTitle ();

		// Fills the %tag_target% placeholder with the current node number, e.g. node 12 puts "12"
		// into the title.
		str = str.Replace ("%tag_target%", Profile.Instance.CurrentNode.ToString());

		return str;
	}

	void FreeEnergysCallBack(bool isOk)
	{
		if(isOk)
		{
            // Runs only on confirmation and opens the free-energy reward with the amount taken
            // from the online settings.
            Profile.Instance.OpenFreeEnergysRewardUI(this, UIScreens.GameStarUI, BoosterType.Energy, OnLineSetting.instance.FreeEnergy(), null);
		}
	}

	private void PlayUpgrade(GameObject obj)
	{
		if(lockScene)
			return;

		// The cast assumes the screen registered as HeroesUI is a HeroesUI; isStore is set before
		// Open so the screen opens outside store mode.
		HeroesUI heroesUI = (HeroesUI)UIManager.Get (UIScreens.HeroesUI);
		heroesUI.isStore = false;
		heroesUI.Open (true);
	}

	public override void UpdateUI ()
	{
        // Both controls follow the same node-3 switch; clearing lockScene re-enables the upgrade
        // button after a refresh.
        enableVideo.SetActive(Profile.Instance.FunctionSwitchByNode(3));
        buttonUpgrade.SetActive(Profile.Instance.FunctionSwitchByNode(3));
        lockScene = false;

        if (continueGame)
        {
            // The map-load coroutine is started before ShowMap, but its first yield lets ShowMap
            // run before any polling.
            GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
            AfterShowMap();
            GUIMapLevelsControllerNew.Instance.ShowMap();

            var unlockAreaPopup = UIManager.Get(UIScreens.UnlockAreaPopup) as UnlockAreaPopup;
            unlockAreaPopup.gameObject.SetActive(false);
            // The popup is always hidden. A pay unlock or game-over login flag is consumed here
            // and triggers a map refresh and the buddy-out animation.
            if(unlockAreaPopup.isPayUnlock || FacebookManager.FacebookInGameOverLogin)
            {
                unlockAreaPopup.isPayUnlock = false;
                FacebookManager.FacebookInGameOverLogin = false;
                GUIMapLevelsControllerNew.Instance.UpdateMap();
                GUIMapLevelsControllerNew.Instance.ShowBuddyOut();
            }
        }

		Gun currentWeapon = GunViewController.Instance.GetGunByID(Profile.Instance.GetCurrentGunID());
		
		this.textGunName.text = LocalisationManager.Instance.GetTextByKey(currentWeapon.GunName);
	}

	void AfterShowMap()
	{
		StartCoroutine("WaitWhileMapLoad");
	}
	System.Collections.IEnumerator WaitWhileMapLoad()
	{
		// Skips one frame, then polls every frame until no texture collections are waiting to
		// load, and only then refreshes missions, kings, gates and the map state.
		yield return null;
		while(tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0)
		{
			yield return null;
		}
		
		MissionManager.Instance.UpdateMissionsProgress ();
        GUIMapLevelsControllerNew.Instance.UpdateZoneKingsAvatars();
		GUIMapLevelsControllerNew.Instance.RecheckGates();
	
		MissionManager.Instance.RecheckTotalAreasKing();

		GameStateMachine.Instance.OpenMap ();
		
		ParseStatistics.SaveAsync(true, false);

		GameCenterManager.Instance.CheckGameCenterUserState();
	}

	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind(isSetCurrent);

		// Restores the full-screen viewport that Open shrank to a 0.92 height.
		ThirdPersonCameraControl.Instance.GetCamera().rect = new Rect (0, 0, 1, 1);

		UIManager.Instance.OnScrollToLastSelectedWeapon();

		// Recording is discarded only when the screen closes without a successful play start.
		if(!IsPlay)
		{
			ScreenRecordManager.Instance.DiscardScreenRecording();
		}
		IsPlay = false;
	}

	public override void Open (bool isClosePreScreen = false)
	{
		base.Open (isClosePreScreen);

		enableVideoLock = false;

		ThirdPersonCameraControl.Instance.GetCamera().rect = new Rect (0, 0, 1, 0.92f);

		GUIMapLevelsControllerNew.Instance.TeleportBuddyToLobby();

		GameLayerController.Instance.Reset();

		// Opens the buy prompt 0.3 seconds after the screen opens.
		StartCoroutine(this.OpenBuyPushIEnumerator());
		GUIMapLevelsControllerNew.Instance.ShowDecor(false, null);
		BuddyHomeAnimationController.Instance.UpdateAnimationForWeapon(GunViewController.Instance.CurrentWeapon);    
        
        // 隐藏榜单
        foreach(PlayerData data in playerData)
            data.gameObject.SetActive(false);

		// Fills slots with up to 4 local friends for this node. With none stored locally,
		// recommended friends are fetched remotely into the same callback, which writes from slot
		// 0.
		FriendsCallBack(NewFriendManager.Instance.GetGameStarFriends(Profile.Instance.CurrentNode, 4));

		if(!NewFriendManager.Instance.HasNodefriends(Profile.Instance.CurrentNode))
		{
			LLParseFriendManager.Instance.GetRecommendNodeFriend(Profile.Instance.CurrentNode,FriendsCallBack);
		}

		enableVideo.gameObject.SetActive(false);
	}

	public void FriendsCallBack(List<PlayerInfo> players)
	{
		// Pairs players with slots in order until either runs out, e.g. 2 players and 4 slots fill
		// slots 0 and 1 and leave 2 and 3 as Open left them.
		int friendIndex=0;
		int friendItemCount = players.Count;
		int playerData_number = playerData.Length;
		for(int i=0;friendIndex<friendItemCount&&i<playerData_number;friendIndex++,i++)
		{
			playerData[i].Player = players[friendIndex];
		}
	}
	
	
	System.Collections.IEnumerator OpenBuyPushIEnumerator() 
	{
		yield return new WaitForSeconds(.3f);

		BuyPushManager.Instance.OpenBuyPush();
	}

    public bool ContinueGame
    {
        set
        {
            continueGame = value;
        }
    }
}
