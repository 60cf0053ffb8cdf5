/*
 * Drives the map screen's HUD. OnEnable subscribes to button clicks and to profile, challenge,
 * login, map and scroll events, and OnDisable removes the same handlers. When those events fire,
 * it refreshes the star count, challenge inbox, login button and achievement percentage. While the
 * map scrolls, it compares the selected entry's z with the camera root's z to show or hide a
 * return button docked at the top or bottom edge, with each change fading in ShowHideCoroutine.
 * While the map is open, a looping coroutine plays idle voiceovers chosen by the current gun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GUIMapScreenController : GUIControl 
{
	/// <summary>
	/// World-unit distance along z between the selected entry and the camera root; beyond it the
	/// return button is shown.
	/// </summary>
	private const float RETURN_DISTANCE = 30f;
	/// <summary>
	/// Width given to the login/challenges layout cell when logged in, so it only holds the inbox
	/// button; LOGIN_CELL_SIZE is used when logged out, so the login button fits.
	/// </summary>
	private const int CHALLENGES_CELL_SIZE = 128;
	private const int LOGIN_CELL_SIZE = 188;
	
	private const string CHALLENGE_NOTIFICATION_KEY = "ChallengeNotification";
	/// <summary>
	/// Played in place of the per-gun idle key each time the accumulated idle time reaches this
	/// key's own wait time.
	/// </summary>
	private const string MAP_IDLE_LONG_KEY = "map-too-long";
	private const string MAP_IDLE_KEY = "map-idle";
	private const string MAP_IDLE_BUDDYMAN_KEY = "map-idle-buddyman";
	private const string MAP_IDLE_CHIEF_KEY = "map-idle-chief";
	private const string MAP_IDLE_COMMANDO_KEY = "map-idle-commando";
	private const string MAP_IDLE_PIRATE_KEY = "map-idle-pirate";
	private const string MAP_IDLE_ASTRONAUT_KEY = "map-idle-astronaut";
	private const string MAP_IDLE_MUSICIAN_KEY = "map-idle-musician";
	private const string MAP_IDLE_WIZZARD_KEY = "map-idle-wizzard";
	
	[SerializeField] private tk2dTextMesh currentKeysCount;
	[SerializeField] private tk2dTextMesh completedAchievements;
	
	[SerializeField] private tk2dTextMesh currentInboxChallenges;
    [SerializeField] private tk2dUIItem openInboxBtn;	
	
	[SerializeField] private tk2dUIItem loginBtn;
	[SerializeField] private GUILayoutCell loginAndChallengesCell;
    [SerializeField] private GUILayouter loginAndChellengesLayouter;
	
	[SerializeField] private GUIBounceControl challengesButtonBounce;
	
	[SerializeField] private tk2dUIItem keysButton;
	
	[SerializeField] private tk2dUIItem settingsButton;
	[SerializeField] private tk2dUIItem returnToBuddyButton;
	[SerializeField] private GUIBounceControl returnToBuddyButtonBounce;
	[SerializeField] private tk2dSprite returnButtonTriangle;
	
	[SerializeField] private Transform topReturnTransform;
	[SerializeField] private Transform bottomReturnTransform;
	
	[SerializeField] private tk2dUIItem friendsButton;	
		
	/// <summary>
	/// Fade duration in seconds used by ShowHideCoroutine for the return button sprites.
	/// </summary>
	[SerializeField] private float returnShowTimer = 0.2f;
	
	/// <summary>
	/// Enabled while a node change asks for touches to be blocked, and disabled again when it does
	/// not.
	/// </summary>
	[SerializeField] private BoxCollider touchBlocker; 
	
	private List<tk2dBaseSprite> returnToBuddySprites = new List<tk2dBaseSprite>();
	/// <summary>
	/// Lazily filled on first use with every tk2dBaseSprite under the return button, inactive ones
	/// included, so the fade also reaches children that are hidden at that moment; it refills only
	/// while the list is empty.
	/// </summary>
	private List<tk2dBaseSprite> ReturnToBuddySprites
	{
		get
		{
			if(returnToBuddySprites.Count == 0)
				returnToBuddySprites.AddRange(new List<tk2dBaseSprite>(returnToBuddyButton.GetComponentsInChildren<tk2dBaseSprite>(true)));
			
			return returnToBuddySprites;
		}
	}
	
	#region Camera and some game logic
	MapCameraRootController cameraRootReference;
	int noFacebookOpenMapsCount;
	#endregion
	#region MapBuddy variables
	private bool returnToBuddyShowed;
	/// <summary>
	/// Challenge count seen at the last logged-in refresh, static so it is shared by every
	/// instance; ShowChallengesButton compares against it to detect new challenges.
	/// </summary>
	public static int CurrentChallengesCount{get;set;}
	/// <summary>
	/// Every assignment restarts the fade, even when the value is unchanged; the string form of
	/// StopCoroutine matches the string-started coroutine.
	/// </summary>
	private bool ReturnToBuddyShowed { get { return returnToBuddyShowed; } set { returnToBuddyShowed = value; StopCoroutine("ShowHideCoroutine"); StartCoroutine("ShowHideCoroutine"); } }
	#endregion
	private float lastUpdateTime;
	/// <summary>
	/// Seconds of idle speech accumulated by PlayHeroSpeech since the long idle line last played.
	/// </summary>
	private float mapIdleLongRepeatTimer;
	
	// Current zone, but updated when get GuiKeysUpdate
	public static int CurrentZone {get; set;}
	
	private void Start()
	{
		// Cached here, but UpdateReturnButtonState fetches it again if it is still null when an
		// event arrives first.
		cameraRootReference = GUIMapLevelsControllerNew.Instance.MapCameraControl;
		
		SetMapButtonPlayDefaultConfig();
	}
	
	private void OnEnable()
	{
		returnToBuddyButton.OnClick += ReturnToBuddyClicked;
		settingsButton.OnClick += OpenSettingsClicked;
		keysButton.OnClick += OpenUnlockScreen;
		openInboxBtn.OnClick += OpenChallengeBox;
		loginBtn.OnClick += LoginFacebook;
		
		Profile.OnCurrentNodeChanged += ChangeCurrentNode;
		
		ChallengeManager.ChallengesUpdatedEvent += ShowChallengesButton;
		FacebookManager.OnLoginSuccessEvent += ShowChallengesButton;
		FacebookManager.OnLogoutEvent += ShowChallengesButton;
		LLParseManager.OnLoginSuccessEvent += ShowChallengesButton;
		
		GUIMapLevelsControllerNew.OnMapOpen += ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen += RecheckAchievements;
		
		GUIMapLevelsControllerNew.OnMapOpen += StartHeroSpeech;
		GUIMapLevelsControllerNew.OnMapClose += StopHeroSpeech;
		
		GUIMapLevelsControllerNew.OnNodeChangeWithBlockTouches += MapNodeChangeWithBlockTouches;
		
		// Dereferences the map controller instance, so that controller must exist when this
		// component is enabled.
		GUIMapLevelsControllerNew.Instance.MapScroll.OnContentPositionChange += UpdateReturnButtonState;
		GUIMapLevelsControllerNew.OnMapStuffPositionChange += UpdateReturnButtonState;
		
		friendsButton.OnClick += OpenFriendsList;
		
		NotificationCenter.Add<int>("ON_UPDATE_KEYS", UpdateGUIKeys);
		
		ParseStatistics.OnParsePrefsLoaded += UpdateMapGUIInfo;
	}
	
	private void OnDisable()
	{
		returnToBuddyButton.OnClick -= ReturnToBuddyClicked;
		settingsButton.OnClick -= OpenSettingsClicked;
		keysButton.OnClick -= OpenUnlockScreen;
		openInboxBtn.OnClick -= OpenChallengeBox;
		loginBtn.OnClick -= LoginFacebook;
		
		Profile.OnCurrentNodeChanged -= ChangeCurrentNode;
		
		ChallengeManager.ChallengesUpdatedEvent -= ShowChallengesButton;
		FacebookManager.OnLoginSuccessEvent -= ShowChallengesButton;
		FacebookManager.OnLogoutEvent -= ShowChallengesButton;
		LLParseManager.OnLoginSuccessEvent -= ShowChallengesButton;
		
		GUIMapLevelsControllerNew.OnMapOpen -= ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen -= RecheckAchievements;
		
		GUIMapLevelsControllerNew.OnMapOpen -= StartHeroSpeech;
		GUIMapLevelsControllerNew.OnMapClose -= StopHeroSpeech;
		
		GUIMapLevelsControllerNew.OnNodeChangeWithBlockTouches -= MapNodeChangeWithBlockTouches;
		
		// The map controller may already be gone during teardown; the static events below need no
		// such guard.
		if(GUIMapLevelsControllerNew.InstanceIfExist)
			GUIMapLevelsControllerNew.Instance.MapScroll.OnContentPositionChange -= UpdateReturnButtonState;
		// UNSUBSCRIBE
		GUIMapLevelsControllerNew.OnMapStuffPositionChange -= UpdateReturnButtonState;

		friendsButton.OnClick -= OpenFriendsList;
		
		NotificationCenter.Remove<int>("ON_UPDATE_KEYS", UpdateGUIKeys);
		
		ParseStatistics.OnParsePrefsLoaded -= UpdateMapGUIInfo;
	}
	
	public void UpdateReturnButtonState()
	{ // Show or hide return to mapcrawler btn
		if(GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry == null)
			return;
		
		if (cameraRootReference == null) 
		{
			cameraRootReference = GUIMapLevelsControllerNew.Instance.MapCameraControl;
		}
		
		// Shown when the entry is more than 30 units away or below the camera. With camera z 100:
		// entry z 120 gives distance 20 and stays hidden, entry z 140 gives 40 and shows at the
		// top, and entry z 95 shows at the bottom.
		if(Mathf.Abs(GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.position.z - cameraRootReference.CachedTransform.position.z) > RETURN_DISTANCE || GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.position.z < cameraRootReference.CachedTransform.position.z)
		{
			if(!ReturnToBuddyShowed)
			{
				ReturnToBuddyShowed = true;
				returnToBuddyButtonBounce.Play();
				
				float scaleVal;
				
				// If selected entry is above or under current view frame
				if(GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.position.z > cameraRootReference.CachedTransform.position.z)
				{
					scaleVal = Mathf.Abs(returnButtonTriangle.transform.parent.localPosition.y);
					returnToBuddyButton.transform.parent = topReturnTransform;
				}
				else
				{
					scaleVal = Mathf.Abs(returnButtonTriangle.transform.parent.localPosition.y) * -1;
					returnToBuddyButton.transform.parent = bottomReturnTransform;
				}
				
				// Reparenting keeps the old local offset, so the button is reset to sit exactly on
				// its new anchor.
				returnToBuddyButton.transform.localPosition = Vector3.zero;
				returnButtonTriangle.transform.parent.localPosition = new Vector3(returnButtonTriangle.transform.parent.localPosition.x, scaleVal, returnButtonTriangle.transform.parent.localPosition.z);
			}
		}
		else
		{
			// Hides only on the change from shown, so the fade and the bounce stop are not
			// retriggered on every scroll event.
			if(ReturnToBuddyShowed)
			{
				ReturnToBuddyShowed = false;
				returnToBuddyButtonBounce.Stop(true);
			}
		}
	}
	
	#region GUIController methods
	public override void Show (Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		// Counts map openings while not logged in to the Parse manager, wrapping back to 0 on the
		// fifth.
		if(!LLParseManager.Instance.IsLoggedIn)
		{
			noFacebookOpenMapsCount++;
			
			if(noFacebookOpenMapsCount >= 5)
			{
				noFacebookOpenMapsCount = 0;
			}
		}
		
		// Show return to mapcrawler button dotted line
		foreach (var item in returnToBuddyButton.transform.parent.GetComponentsInChildren<MeshRenderer>())
		{
			item.enabled = true;
		}
		
		ThirdPersonCameraControl.Instance.CameraViewPortSetter.SetBounds(Screen.height, 0, false);
		base.Show(onFinished, immediately, delay, callInvokes);
	}
	#endregion
	
	#region MapBuddy methods
	/// <summary>
	/// Reached through the "ON_UPDATE_KEYS" notification. The label shows the profile's total node
	/// stars rather than the argument; the argument is stored in CurrentZone for OpenUnlockScreen.
	/// </summary>
	public void UpdateGUIKeys(int currentZone)
	{
		// Get current level progress
		currentKeysCount.text = Profile.Instance.MapData.TotalNodeStarsCount.ToString();
		CurrentZone = currentZone;
	}
	
	/// <summary>
	/// Runs once Parse prefs have loaded, so the key count and achievement percentage reflect the
	/// loaded profile.
	/// </summary>
	public void UpdateMapGUIInfo()
	{
		GUIMapLevelsControllerNew.Instance.UpdateGUIKeysOnMap(Profile.Instance.CurrentZone);
		RecheckAchievements();
	}
	
	/// <summary>
	/// Fades the return button's sprites in when shown or out when hidden over returnShowTimer
	/// seconds. It reads ReturnToBuddyShowed on every frame, and because each change of that flag
	/// restarts the coroutine, a reversal mid-fade starts again from the beginning.
	/// </summary>
	IEnumerator ShowHideCoroutine()
	{
		// Activates the button first, so a hiding fade is visible before the button is deactivated
		// at the end.
		ReturnConfigs(true);
	  
		float timer = 0;
	    while (timer < returnShowTimer)
	    {
	      var timerAlpha = Mathf.Clamp01(timer / returnShowTimer);
	      
		  SetAlpha(timerAlpha, ReturnToBuddyShowed);
		  
	      yield return null;
	      timer += Time.deltaTime;
	    }

	    // The loop can end short of full progress, so the final state is forced: alpha 1 when
	    // shown, 0 when hidden.
	    SetAlpha(1, ReturnToBuddyShowed);
		
		ReturnConfigs(false);
	}
	
	/// <summary>
	/// With onStart true, it activates the button and, only when showing, flips the triangle. With
	/// onStart false, it deactivates a hidden button and always sets the triangle's y-scale sign:
	/// positive when hidden, or the docking side when shown.
	/// </summary>
	private void ReturnConfigs(bool onStart)
	{
		if(!onStart && !ReturnToBuddyShowed)
		{
			returnToBuddyButton.gameObject.SetActive(false);
		}
		else
		{
			returnToBuddyButton.gameObject.SetActive(true);
		}
		
		// Equivalent to !onStart || ReturnToBuddyShowed.
		if(!onStart || (onStart && ReturnToBuddyShowed))
		{
			if(ReturnToBuddyShowed)
			{
				float scaleVal;

				// Uses the same z comparison as UpdateReturnButtonState, so the triangle's scale
				// sign matches the docking side chosen there.
				if(GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.position.z > cameraRootReference.CachedTransform.position.z)
				{
					scaleVal = Mathf.Abs(returnButtonTriangle.scale.y);
				}
				else
				{
					scaleVal = Mathf.Abs(returnButtonTriangle.scale.y) * -1;
				}

				returnButtonTriangle.scale = new Vector3(returnButtonTriangle.scale.x, scaleVal, returnButtonTriangle.scale.z);
			}
			else
			{
				returnButtonTriangle.scale = new Vector3(returnButtonTriangle.scale.x, Mathf.Abs(returnButtonTriangle.scale.y), returnButtonTriangle.scale.z);
			}
		}
	}
	
	private void SetAlpha(float timerAlpha, bool isShow)
	{
	  foreach (var currentSprite in ReturnToBuddySprites) 
	  {
	    var color = currentSprite.color;
	    // Progress t becomes the alpha when showing and 1 - t when hiding; for example, t = 0.25
	    // gives 0.25 in and 0.75 out.
	    color.a = isShow ? timerAlpha : 1 - timerAlpha;
	    currentSprite.color = color;
	  }
	}
	
	private void BeforeShowMap()
	{
		// During first launch, before the left popup has been passed, the HUD is hidden while the
		// map shows.
		if(Profile.Instance.FirstLaunchState < FirstLaunchStates.LeftPopupPassed)
			Hide(null, false, false);
		
		ReturnToBuddyShowed = false;
	}
	
	private void BeforeHideMap()
	{
		Resources.UnloadUnusedAssets();
	}
	
	private void AfterShowMap()
	{
		StartCoroutine("WaitWhileMapLoad");
	}
	
	/// <summary>
	/// Skips one frame, then waits until no texture collection is still loading before refreshing
	/// missions, zone kings and gates, opening the map state and saving. It is started by name so
	/// AfterHideMap can cancel it if the map hides before loading finishes.
	/// </summary>
	private IEnumerator WaitWhileMapLoad()
	{
	    yield return null;

	    while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0)
	    {
	        yield return null;
	    }

		MissionManager.Instance.UpdateMissionsProgress();
		
		GUIMapLevelsControllerNew.Instance.UpdateZoneKingsAvatars();
		GUIMapLevelsControllerNew.Instance.RecheckGates();
		Debug.LogError("--------------GUIMapLevelsControllerNew--------RecheckGates1.0------");
		MissionManager.Instance.RecheckTotalAreasKing();
		
		GameStateMachine.Instance.OpenMap();
		
		ParseStatistics.SaveAsync(true, false);
		
		GameCenterManager.Instance.CheckGameCenterUserState();
	}
	
	private void AfterHideMap()
	{
		StopCoroutine("WaitWhileMapLoad");
		
		GUIMapLevelsControllerNew.Instance.HideMap();
		ReturnToBuddyShowed = false;
	}
	
	private void OpenUnlockScreen()
	{
		// CurrentZone is 1-based, so zone 2 maps to index 1. The prompt opens only for a closed
		// gate that is not in the last zone; with 5 zones, zone 5 never opens it.
		GUIMapZoneController currentKeysHolder = GUIMapLevelsControllerNew.Instance.ZoneControllers[CurrentZone - 1];
			
		int pickedZonesCount = GUIMapLevelsControllerNew.Instance.ZoneControllers.Count;
		
		if(!currentKeysHolder.IsGateOpened && CurrentZone <= pickedZonesCount - 1)
		{
			currentKeysHolder.ClickWithoutDelay();
		}
	}
	
	private void OpenSettingsClicked()
	{
	}
	
	void ChangeCurrentNode ()
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("node", Profile.Instance.CurrentNode.ToString());
	}
	
	void ReturnToBuddyClicked ()
	{
		// Scrolls the camera back to the selected entry's local z.
		cameraRootReference.SetNextPosition(GUIMapLevelsControllerNew.Instance.CurrentSelectedEntry.CachedTransform.localPosition.z, false);
	}
	#endregion

	private void LoginFacebook()
	{
		FacebookManager.Login(false);
	}
	
	private void OpenChallengeBox()
	{
		if(ChallengeManager.Instance.challenges.Count > 0)
		{
		}
	}
	
	void SetMapButtonPlayDefaultConfig ()
	{
		GUIMapLevelsControllerNew.Instance.SetButtonPlayDefaultParams();
	}
	
	void OpenFriendsList ()
	{
	}
	
	void StartHeroSpeech ()
	{
		// Started and stopped by name so StopHeroSpeech can find this coroutine.
		StartCoroutine("PlayHeroSpeech");
	}
	
	void StopHeroSpeech ()
	{
		StopCoroutine("PlayHeroSpeech");
	}
	
	/// <summary>
	/// The idle key is chosen once per map opening. Each wait adds the idle rate to the
	/// accumulator, and the long line replaces the idle line once the total reaches the long rate.
	/// With rates of 10 and 30: idle at 10 and 20, long at 30, idle at 40 and 50, long at 60.
	/// </summary>
	IEnumerator PlayHeroSpeech ()
	{
		mapIdleLongRepeatTimer = 0f;
		var mapIdleEventKey = GetMapIdleVoiceoverKey();
		var mapIdleRepeatRate = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(mapIdleEventKey);
		var mapIdleLongRepeatRate = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(MAP_IDLE_LONG_KEY);
		
		for (;;)
		{
			yield return new WaitForSeconds(mapIdleRepeatRate);
			
			mapIdleLongRepeatTimer += mapIdleRepeatRate;
			
			if (mapIdleLongRepeatTimer >= mapIdleLongRepeatRate)
			{
				mapIdleLongRepeatTimer = 0f;
				VoiceoverManager.Instance.Play(MAP_IDLE_LONG_KEY, false);	
			}
			else
			{
				VoiceoverManager.Instance.Play(mapIdleEventKey, false);
			}
		}
	}
	
	void MapNodeChangeWithBlockTouches (bool blockTouches)
	{
		touchBlocker.enabled = blockTouches;
	}
	
	#region Challenges
	/// <summary>
	/// When logged in, it shows the count, shows the inbox only for a nonzero count and hides
	/// login. It plays the sound and bounce only when the count exceeds the last seen value, so 2
	/// to 3 notifies but 3 to 3 does not. The stored count is not touched while logged out.
	/// </summary>
	private void ShowChallengesButton()
	{
		if (FacebookManager.IsLoggedIn)
		{
			currentInboxChallenges.text = ChallengeManager.Instance.challenges.Count.ToString();
			openInboxBtn.gameObject.SetActive(ChallengeManager.Instance.challenges.Count > 0);
            loginAndChallengesCell.SizeValue = CHALLENGES_CELL_SIZE;
			loginBtn.gameObject.SetActive(false);
			
			if (ChallengeManager.Instance.challenges.Count > CurrentChallengesCount)
			{
				SoundsManager.Play(CHALLENGE_NOTIFICATION_KEY);
				challengesButtonBounce.Play();
			}
			
			CurrentChallengesCount = ChallengeManager.Instance.challenges.Count;
		}
		else
		{
			openInboxBtn.gameObject.SetActive(false);
			loginAndChallengesCell.SizeValue = LOGIN_CELL_SIZE;
			loginBtn.gameObject.SetActive(true);
		}
		
		// Re-runs the layout so the new cell size and button visibility take effect.
		loginAndChellengesLayouter.UpdateLayout();
	}
	
	private void HideChallengeButton()
	{
		openInboxBtn.gameObject.SetActive(false);
	}
	#endregion

	private void RecheckAchievements()
	{
		int completed = 0;

		Achievement[] achievements = MissionManager.Instance.achievements;
		foreach(Achievement achievement in achievements)
		{
			if (achievement.IsCompleted)
			{
				completed++;
			}
		}
		
		// Percentage is rounded up; for example, 7 of 30 completed gives 23.33, shown as 24%.
		completedAchievements.text = string.Format("{0}%", Mathf.CeilToInt(1f * completed / achievements.Length * 100));
	}
	
	/// <summary>
	/// Guns not listed fall back to the generic idle key.
	/// </summary>
	private string GetMapIdleVoiceoverKey()
	{
		var CurrentGunID = GunViewController.Instance.CurrentGunID;
		switch (CurrentGunID)
		{
			case GunID.BuddyGun:
				return MAP_IDLE_BUDDYMAN_KEY;
			case GunID.Chicken:
				return MAP_IDLE_CHIEF_KEY;
			case GunID.M16:
				return MAP_IDLE_COMMANDO_KEY;
			case GunID.PirateCannon:
				return MAP_IDLE_PIRATE_KEY;
			case GunID.Railgun:
				return MAP_IDLE_ASTRONAUT_KEY;
			case GunID.Rifle:
				return MAP_IDLE_MUSICIAN_KEY;
			case GunID.Stick:
				return MAP_IDLE_WIZZARD_KEY;
			default:
				return MAP_IDLE_KEY;
		}
	}
}
