#define ALL_IN_ONE

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Control of the first launch flow.
/// </summary>
public class GUIFirstLaunchControl : MonoBehaviour 
{
	/// <summary>
	/// An action that will be run over super runlogo touch to smoothly transit from one control to another.
	/// </summary>
	public Action touchOnClick;

	#region SINGLTONE
	/// <summary>
	/// Found lazily with FindObjectOfType; stays null if the scene has no instance.
	/// </summary>
	private static GUIFirstLaunchControl instance = null;

	public static GUIFirstLaunchControl Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GUIFirstLaunchControl>();
			}
			return instance;
		}
	}
	#endregion

	#region MonoBehaviour
	

	/// <summary>
	/// Initialization.
	/// </summary>
	private void Awake()
	{

	}

	private void OnEnable()
	{
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		// The logo is hidden whenever this control is disabled.
		SuperRunLogo.Instance.Hide();
	}

	private void Start()
	{
		OnLoad();
	}
	#endregion

	/// <summary>
	/// Raises the load event.
	/// </summary>
	public void OnLoad()
	{
		// To avoid map decoration stay omitted.

		FirstLaunchStates state = Profile.Instance.FirstLaunchState;

		// A fully completed first launch skips the whole flow, including the logo.
		if (state == FirstLaunchStates.FullyComplete)
		{
			return;
		}

		// Relies on enum order: every state up to FistLaunch gets the first-launch missions.
		if (state <= FirstLaunchStates.FistLaunch)
		{
			MissionManager.Instance.SetFirstLaunchMissions();
		}

		// Decor is hidden while the logo is shown.
		GUIMapLevelsControllerNew.Instance.ShowDecor(false, null);

		// Show Super Run Logo
		SuperRunLogo.Instance.Show();
	}

	/// <summary>
	/// Raises the show first launch event.
	/// </summary>
	public void FirstLaunchOpened()
	{
		GUIMapLevelsControllerNew.Instance.ShadersControl.SetSessionShaders(true);
		// Gyro is turned on here and turned off again by StartTutorial.
		ThirdPersonCameraControl.Instance.GyroControl.IsGyroActive = true;
	}

	public static void SessionTutorialComplete()
	{
		GameStateMachine.Instance.Menu();
	}

	public static void LoadMap()
	{		
		GUIMapLevelsControllerNew.Instance.CameraPosition.gameObject.SetActive(true);
		GUIMapLevelsControllerNew.Instance.ShowDecor(true, ShowBuddyInMap);		
	}

	public static void ShowBuddyInMap()
	{
		GUIMapLevelsControllerNew.Instance.ShowBuddyIn();
		// Enabling, snapping to the begin state and disabling moves the camera root to the tween
		// start without playing the tween.
		TweenPosition tw = GUIMapLevelsControllerNew.Instance.CamerasRoot.GetComponent<TweenPosition>();		
		tw.enabled = true;
		tw.SetBeginStateImmediately();
		tw.enabled = false;
		GUIMapLevelsControllerNew.Instance.MapCameraControl.MainMapCamera.enabled = true;
		GUIMapLevelsControllerNew.Instance.MapButtonPlay.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the map for first time.
	/// </summary>
	private static void ShowMapForFirstTime()
	{
		TweenPosition tw = GUIMapLevelsControllerNew.Instance.CamerasRoot.GetComponent<TweenPosition>();
		tw.enabled = true;
		// After 0.9 seconds OnMapOpened stops the tween and shows the play button.
		tw.SetTimedCallback(0.9f, OnMapOpened);
		SoundsManager.Play("FirstScroll");
	}

	public static void OnMapOpened(ITweener tw)
	{
		TweenPosition t = GUIMapLevelsControllerNew.Instance.CamerasRoot.GetComponent<TweenPosition>();
		t.enabled = false;		
		MissionManager.Instance.SetupMissionSet();
		GUIMapLevelsControllerNew.Instance.MapButtonPlay.gameObject.SetActive(true);
	}

	/// <summary>
	/// Checks game center latest state.
	/// </summary>
	private void CheckStateAfterLoad()
	{
		// Started by name, so renaming WaitWhileLoading breaks this without a compile error.
		StartCoroutine("WaitWhileLoading");
	}

	/// <summary>
	/// Wait while textures loading will finished.
	/// </summary>
	/// <returns>Wait <see cref="IEnumerator"/>.</returns>
	private IEnumerator WaitWhileLoading()
	{
		// give time to start async operations.
		yield return null; 

		// Game Center is checked only after no texture collection is waiting to load.
		while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount> 0)
		{
			yield return null;
		}

		GameCenterManager.Instance.CheckGameCenterUserState();
	}

	public void StartTutorial()
	{
		ThirdPersonCameraControl.Instance.GyroControl.IsGyroActive = false;
		TutorialManager.Instance.IsActive = true;
		UIManager.Get(UIScreens.GameUI).Open(true);
		
		// Restart is called only when a run is not already in progress.
		if (GameStateMachine.Instance.CurrentState != GameState.IsRunning)
		{
			GameStateMachine.Instance.Restart();
		}
		
		SuperRunLogo.Instance.Hide();
	}
	
	[SerializeField]
	private tk2dUIItem playButton;
	
	public void OpenSettingsClicked()
	{
	}
	
	[SerializeField]
	private tk2dUIItem settingsButton;
		
	public void Actor_RunStartedEvent()
	{
	}	
}
