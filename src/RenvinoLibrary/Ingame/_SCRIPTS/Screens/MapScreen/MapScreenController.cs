/*
 * Drives the map screen's HUD. While the screen is enabled, it connects button clicks and
 * game-wide events (challenge updates, Facebook and Parse logins, map open and close, map
 * scrolling) to handlers that refresh the key count, the achievement percentage and the challenge
 * inbox. On each scroll, UpdateReturnButtonState compares the selected entry's z with the camera
 * root's z and flips ReturnToBuddyShowed. That setter restarts a fade coroutine, which activates
 * the return button, points its arrow and fades its sprites. Opening the map starts a looping idle
 * voiceover and closing it stops the loop, while AfterShowMap waits for texture loading before
 * refreshing missions and gates and saving statistics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using UnityEngine.UI;

public class MapScreenController : GUIControl
{
	/// <summary>
	/// Same distance as the 30f literal in UpdateReturnButtonState: how far ahead of the camera
	/// root, in world z, the selected entry may be before the return button appears.
	/// </summary>
	private const float RETURN_DISTANCE = 30f;

	/// <summary>
	/// Same values as the literals in ShowChallengesButton: 128 when logged in to Facebook, 188
	/// when the login button takes the cell.
	/// </summary>
	private const int CHALLENGES_CELL_SIZE = 128;

	private const int LOGIN_CELL_SIZE = 188;

	[SerializeField]
	private Text currentKeysCount;

	[SerializeField]
	private Text completedAchievements;

	[SerializeField]
	private Text currentInboxChallenges;

	[SerializeField]
	private Button openInboxBtn;

	[SerializeField]
	private Button loginBtn;

	[SerializeField]
	private GUILayoutCell loginAndChallengesCell;

	[SerializeField]
	private GUILayouter loginAndChellengesLayouter;

	[SerializeField]
	private GUIBounceControl challengesButtonBounce;

	[SerializeField]
	private Button keysButton;

	[SerializeField]
	private Button settingsButton;

	[SerializeField]
	private Button returnToBuddyButton;

	[SerializeField]
	private GUIBounceControl returnToBuddyButtonBounce;

	[SerializeField]
	private tk2dSprite returnButtonTriangle;

	[SerializeField]
	private Transform topReturnTransform;

	[SerializeField]
	private Transform bottomReturnTransform;

	[SerializeField]
	private Button friendsButton;

	/// <summary>
	/// Fade length in seconds; at zero the fade loop never runs and the sprites jump straight to
	/// their end alpha.
	/// </summary>
	[SerializeField]
	private float returnShowTimer = 0.2f;

	[SerializeField]
	private BoxCollider touchBlocker;

	/// <summary>
	/// Filled lazily by ReturnToBuddySprites.
	/// </summary>
	private List<tk2dBaseSprite> returnToBuddySprites = new List<tk2dBaseSprite>();

	private MapCameraRootController cameraRootReference;

	/// <summary>
	/// Counts shows while not logged in to Parse and wraps back to 0 on the fifth.
	/// </summary>
	private int noFacebookOpenMapsCount;

	private float lastUpdateTime;

	/// <summary>
	/// Idle voiceover seconds accumulated since the last "map-too-long" line.
	/// </summary>
	private float mapIdleLongRepeatTimer;

	private bool returnToBuddyShowed;

	/// <summary>
	/// Last challenge count seen while logged in; ShowChallengesButton plays a sound only when the
	/// new count is higher.
	/// </summary>
	public static int CurrentChallengesCount { get; set; }

	private List<tk2dBaseSprite> ReturnToBuddySprites
	{
		get
		{
			// The search includes inactive children; if it finds no sprites, it runs again on
			// every access.
			if (returnToBuddySprites.Count == 0)
			{
				returnToBuddySprites.AddRange(new List<tk2dBaseSprite>(returnToBuddyButton.GetComponentsInChildren<tk2dBaseSprite>(true)));
			}
			return returnToBuddySprites;
		}
	}

	private bool ReturnToBuddyShowed
	{
		get
		{
			return returnToBuddyShowed;
		}
		set
		{
			returnToBuddyShowed = value;
			// Stopping by name first cancels a fade already in progress, so only one fade runs;
			// the string form of StartCoroutine is what lets StopCoroutine(string) find it.
			StopCoroutine("ShowHideCoroutine");
			StartCoroutine("ShowHideCoroutine");
		}
	}

	/// <summary>
	/// OpenUnlockScreen reads ZoneControllers[CurrentZone - 1], so the value must be at least 1.
	/// </summary>
	public static int CurrentZone { get; set; }

	private void Start()
	{
		// Cached here and read by UpdateReturnButtonState, so Start must run before scroll events
		// arrive.
		cameraRootReference = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl;
		SetMapButtonPlayDefaultConfig();
	}

	private void OnEnable()
	{
		UIEventListener.Get(keysButton.gameObject).onClick += OpenUnlockScreen;
		UIEventListener.Get(settingsButton.gameObject).onClick += OpenSettingsClicked;
		UIEventListener.Get(friendsButton.gameObject).onClick += OpenFriendsList;
		UIEventListener.Get(openInboxBtn.gameObject).onClick += OpenChallengeBox;
		UIEventListener.Get(loginBtn.gameObject).onClick += LoginFacebook;
		ChallengeManager.ChallengesUpdatedEvent += ShowChallengesButton;
		FacebookManager.OnLoginSuccessEvent += ShowChallengesButton;
		FacebookManager.OnLogoutEvent += ShowChallengesButton;
		LLParseManager.OnLoginSuccessEvent += ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen += ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen += RecheckAchievements;
		GUIMapLevelsControllerNew.OnMapOpen += StartHeroSpeech;
		GUIMapLevelsControllerNew.OnMapClose += StopHeroSpeech;
		GUIMapLevelsControllerNew.OnNodeChangeWithBlockTouches += MapNodeChangeWithBlockTouches;
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapScroll.OnContentPositionChange += UpdateReturnButtonState;
		GUIMapLevelsControllerNew.OnMapStuffPositionChange += UpdateReturnButtonState;
		UIEventListener.Get(friendsButton.gameObject).onClick += OpenFriendsList;
		NotificationCenter.Add<int>("ON_UPDATE_KEYS", UpdateGUIKeys);
		ParseStatistics.OnParsePrefsLoaded += UpdateMapGUIInfo;
	}

	private void OnDisable()
	{
		UIEventListener.Get(keysButton.gameObject).onClick -= OpenUnlockScreen;
		UIEventListener.Get(settingsButton.gameObject).onClick -= OpenSettingsClicked;
		UIEventListener.Get(friendsButton.gameObject).onClick -= OpenFriendsList;
		UIEventListener.Get(friendsButton.gameObject).onClick -= OpenFriendsList;
		UIEventListener.Get(openInboxBtn.gameObject).onClick -= OpenChallengeBox;
		UIEventListener.Get(loginBtn.gameObject).onClick -= LoginFacebook;
		ChallengeManager.ChallengesUpdatedEvent -= ShowChallengesButton;
		FacebookManager.OnLoginSuccessEvent -= ShowChallengesButton;
		FacebookManager.OnLogoutEvent -= ShowChallengesButton;
		LLParseManager.OnLoginSuccessEvent -= ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen -= ShowChallengesButton;
		GUIMapLevelsControllerNew.OnMapOpen -= RecheckAchievements;
		GUIMapLevelsControllerNew.OnMapOpen -= StartHeroSpeech;
		GUIMapLevelsControllerNew.OnMapClose -= StopHeroSpeech;
		GUIMapLevelsControllerNew.OnNodeChangeWithBlockTouches -= MapNodeChangeWithBlockTouches;
		// The map controller may already be gone when this is disabled, so its scroll event is
		// only unhooked while it still exists.
		if ((bool)SingletonMonoBehaviour<GUIMapLevelsControllerNew>.InstanceIfExist)
		{
			SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapScroll.OnContentPositionChange -= UpdateReturnButtonState;
		}
		GUIMapLevelsControllerNew.OnMapStuffPositionChange -= UpdateReturnButtonState;
		NotificationCenter.Remove<int>("ON_UPDATE_KEYS", UpdateGUIKeys);
		ParseStatistics.OnParsePrefsLoaded -= UpdateMapGUIInfo;
	}

	public void UpdateReturnButtonState()
	{
		// With no selected entry there is nothing to return to, and the button keeps its current
		// state.
		if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CurrentSelectedEntry == null)
		{
			return;
		}
		// The button shows when the entry is more than 30 ahead in z or anywhere behind. Example:
		// camera at 100, entry at 135 (35 > 30) shows it; entry at 120 hides it; entry at 90 shows
		// it.
		if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CurrentSelectedEntry.CachedTransform.position.z - cameraRootReference.CachedTransform.position.z > 30f || SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CurrentSelectedEntry.CachedTransform.position.z < cameraRootReference.CachedTransform.position.z)
		{
			// The button is placed only on the hidden-to-shown change, so later scroll ticks leave
			// its anchor alone.
			if (!ReturnToBuddyShowed)
			{
				ReturnToBuddyShowed = true;
				returnToBuddyButtonBounce.Play();
				float y;
				// An entry ahead puts the button under the top anchor with its arrow container at
				// positive y; an entry behind puts it under the bottom anchor at negative y.
				// Taking Abs first keeps repeated calls from flipping the sign twice.
				if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CurrentSelectedEntry.CachedTransform.position.z > cameraRootReference.CachedTransform.position.z)
				{
					y = Mathf.Abs(returnButtonTriangle.transform.parent.localPosition.y);
					returnToBuddyButton.transform.parent = topReturnTransform;
				}
				else
				{
					y = Mathf.Abs(returnButtonTriangle.transform.parent.localPosition.y) * -1f;
					returnToBuddyButton.transform.parent = bottomReturnTransform;
				}
				// Reparenting keeps the old offset, so the position is reset to sit on the new
				// anchor.
				returnToBuddyButton.transform.localPosition = Vector3.zero;
				returnButtonTriangle.transform.parent.localPosition = new Vector3(returnButtonTriangle.transform.parent.localPosition.x, y, returnButtonTriangle.transform.parent.localPosition.z);
			}
		}
		else if (ReturnToBuddyShowed)
		{
			ReturnToBuddyShowed = false;
			returnToBuddyButtonBounce.Stop(true);
		}
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		if (!SingletonMonoBehaviour<LLParseManager>.Instance.IsLoggedIn)
		{
			noFacebookOpenMapsCount++;
			if (noFacebookOpenMapsCount >= 5)
			{
				noFacebookOpenMapsCount = 0;
			}
		}
		// Turns the renderers back on under the return button's anchor parent.
		MeshRenderer[] componentsInChildren = returnToBuddyButton.transform.parent.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in componentsInChildren)
		{
			meshRenderer.enabled = true;
		}
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraViewPortSetter.SetBounds(Screen.height, 0f);
		base.Show(onFinished, immediately, delay, callInvokes);
	}

	public void UpdateGUIKeys(int currentZone)
	{
		// Shows the star total for the whole map; the zone is stored separately for the unlock
		// button.
		currentKeysCount.text = Profile.Instance.MapData.TotalNodeStarsCount.ToString();
		CurrentZone = currentZone;
	}

	public void UpdateMapGUIInfo()
	{
		// Runs once Parse prefs load: the map controller refreshes the keys, and the achievement
		// percentage is recomputed.
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.UpdateGUIKeysOnMap(Profile.Instance.CurrentZone);
		RecheckAchievements();
	}

	private IEnumerator ShowHideCoroutine()
	{
		// Activates the button before fading so a fade-out stays visible. Example with
		// returnShowTimer 0.2: at 0.1 s alpha is 0.5, whether showing or hiding.
		ReturnConfigs(true);
		float timer = 0f;
		while (timer < returnShowTimer)
		{
			float timerAlpha = Mathf.Clamp01(timer / returnShowTimer);
			SetAlpha(timerAlpha, ReturnToBuddyShowed);
			yield return null;
			timer += Time.deltaTime;
		}
		// Ends on an exact alpha, because the loop exits before the timer reaches the full
		// duration.
		SetAlpha(1f, ReturnToBuddyShowed);
		ReturnConfigs(false);
	}

	private void ReturnConfigs(bool onStart)
	{
		// At the start of a fade the button is always active; at the end it is deactivated only if
		// it is hidden.
		if (!onStart && !ReturnToBuddyShowed)
		{
			returnToBuddyButton.gameObject.SetActive(false);
		}
		else
		{
			returnToBuddyButton.gameObject.SetActive(true);
		}
		// A fade-out start leaves the arrow as it is.
		if (onStart && !ReturnToBuddyShowed)
		{
			return;
		}
		// The arrow flips through the sign of scale.y: positive when the entry is ahead, negative
		// when it is behind, and reset to positive once hidden.
		if (ReturnToBuddyShowed)
		{
			float y;
			if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CurrentSelectedEntry.CachedTransform.position.z > cameraRootReference.CachedTransform.position.z)
			{
				y = Mathf.Abs(returnButtonTriangle.scale.y);
			}
			else
			{
				y = Mathf.Abs(returnButtonTriangle.scale.y) * -1f;
			}
			returnButtonTriangle.scale = new Vector3(returnButtonTriangle.scale.x, y, returnButtonTriangle.scale.z);
		}
		else
		{
			returnButtonTriangle.scale = new Vector3(returnButtonTriangle.scale.x, Mathf.Abs(returnButtonTriangle.scale.y), returnButtonTriangle.scale.z);
		}
	}

	private void SetAlpha(float timerAlpha, bool isShow)
	{
		foreach (tk2dBaseSprite returnToBuddySprite in ReturnToBuddySprites)
		{
			Color color = returnToBuddySprite.color;
			// Showing fades in with alpha t; hiding fades out with 1 - t.
			color.a = (isShow ? timerAlpha : (1f - timerAlpha));
			returnToBuddySprite.color = color;
		}
	}

	private void BeforeShowMap()
	{
		// Before the first node is passed, this HUD is hidden; the return button is reset either
		// way.
		if (Profile.Instance.FirstLaunchState < FirstLaunchStates.AfterFirstNode)
		{
			Hide(null, false, false);
		}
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

	private IEnumerator WaitWhileMapLoad()
	{
		// Waits one frame, then until no texture collections are pending, before the refreshes
		// that follow.
		yield return null;
		while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0)
		{
			yield return null;
		}
		SingletonMonoBehaviour<MissionManager>.Instance.UpdateMissionsProgress();
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.UpdateZoneKingsAvatars();
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.RecheckGates();
		SingletonMonoBehaviour<MissionManager>.Instance.RecheckTotalAreasKing();
		GameStateMachine.Instance.OpenMap();
		ParseStatistics.SaveAsync();
		SingletonMonoBehaviour<GameCenterManager>.Instance.CheckGameCenterUserState();
	}

	private void AfterHideMap()
	{
		// Stops a pending load wait so its refreshes and save do not run after the map is hidden.
		StopCoroutine("WaitWhileMapLoad");
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.HideMap();
		ReturnToBuddyShowed = false;
	}

	private void OpenUnlockScreen(GameObject obj)
	{
		GUIMapZoneController gUIMapZoneController = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers[CurrentZone - 1];
		int count = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers.Count;
		// The gate is clicked only when it is closed and this is not the last zone. Example: with
		// 5 zones and CurrentZone 5, 5 <= 4 fails and nothing happens.
		if (!gUIMapZoneController.IsGateOpened && CurrentZone <= count - 1)
		{
			gUIMapZoneController.ClickWithoutDelay();
		}
	}

	private void OpenSettingsClicked(GameObject obj)
	{
	}

	private void ReturnToBuddyClicked()
	{
		// Moves the camera root to the selected entry's local z.
		cameraRootReference.SetNextPosition(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CurrentSelectedEntry.CachedTransform.localPosition.z, false);
	}

	private void LoginFacebook(GameObject obj)
	{
		FacebookManager.Login(false);
	}

	private void OpenChallengeBox(GameObject obj)
	{
		if (SingletonMonoBehaviour<ChallengeManager>.Instance.challenges.Count > 0)
		{
		}
	}

	private void SetMapButtonPlayDefaultConfig()
	{
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.SetButtonPlayDefaultParams();
	}

	private void OpenFriendsList(GameObject obj)
	{
	}

	private void StartHeroSpeech()
	{
		StartCoroutine("PlayHeroSpeech");
	}

	private void StopHeroSpeech()
	{
		StopCoroutine("PlayHeroSpeech");
	}

	private IEnumerator PlayHeroSpeech()
	{
		// Every repeat interval plays the gun's idle line, and once the accumulated time reaches
		// the long rate it plays "map-too-long" instead and resets. Example with rate 10 and long
		// 30: idle at 10 and 20, too-long at 30, idle at 40 and 50.
		mapIdleLongRepeatTimer = 0f;
		// The key is chosen once, so a gun change only takes effect when the map is next opened.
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

	private void MapNodeChangeWithBlockTouches(bool blockTouches)
	{
		touchBlocker.enabled = blockTouches;
	}

	private void ShowChallengesButton()
	{
		// When logged in, the inbox button shows only with at least one challenge, the cell
		// narrows and login hides. When logged out, the login button shows in the wider cell and
		// CurrentChallengesCount keeps its old value.
		if (FacebookManager.IsLoggedIn)
		{
			currentInboxChallenges.text = SingletonMonoBehaviour<ChallengeManager>.Instance.challenges.Count.ToString();
			openInboxBtn.gameObject.SetActive(SingletonMonoBehaviour<ChallengeManager>.Instance.challenges.Count > 0);
			loginAndChallengesCell.SizeValue = 128f;
			loginBtn.gameObject.SetActive(false);
			if (SingletonMonoBehaviour<ChallengeManager>.Instance.challenges.Count > CurrentChallengesCount)
			{
				SoundsManager.Play("ChallengeNotification");
			}
			CurrentChallengesCount = SingletonMonoBehaviour<ChallengeManager>.Instance.challenges.Count;
		}
		else
		{
			openInboxBtn.gameObject.SetActive(false);
			loginAndChallengesCell.SizeValue = 188f;
			loginBtn.gameObject.SetActive(true);
		}
	}

	private void HideChallengeButton()
	{
		openInboxBtn.gameObject.SetActive(false);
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
		// Rounds up: 3 of 7 completed gives 42.86, shown as 43%.
		completedAchievements.text = string.Format("{0}%", Mathf.CeilToInt((float)num * 1f / (float)array.Length * 100f));
	}

	private string GetMapIdleVoiceoverKey()
	{
		// Guns not listed fall back to the generic "map-idle" line.
		switch (SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID)
		{
		case GunID.BuddyGun:
			return "map-idle-buddyman";
		case GunID.Chicken:
			return "map-idle-chief";
		case GunID.M16:
			return "map-idle-commando";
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
