/*
 * Holds the game's current state in a singleton and announces state changes through static events.
 * Setting CurrentState raises StateChanged only when the value actually differs. Pause and Resume
 * switch only between IsRunning and IsPaused, and then raise OnGamePaused or OnGameResumed. Menu,
 * Restart and Replay first clear run data held by other singletons and raise GameResetEvent, then
 * go to Menu or start a run. GameDeltaTime is zero outside IsRunning, so code that advances by it
 * stands still while paused.
 */
using System;
using UnityEngine;

public class GameStateMachine : MonoBehaviour
{
	private const string IPAD = "iPad";
	private static GameStateMachine instance;
	[SerializeField]
	private GameState currentState;
	public static event Action<GameState> StateChanged;
	public static event Action GameResetEvent;
	// pause/resume events
	public static event Action OnGamePaused;
	public static event Action OnGameResumed;
	/// <summary>
	/// Looks for a scene object named GameStateMachine first. If there is none, it creates one with
	/// this component and gives it that name, so later lookups find the same object.
	/// </summary>
	public static GameStateMachine Instance
	{
		get
		{
			if (null == instance)
			{
				GameObject gameObject = GameObject.Find("GameStateMachine");
				if (gameObject == null)
				{
					gameObject = new GameObject();
					instance = gameObject.AddComponent<GameStateMachine>();
					instance.transform.name = "GameStateMachine";
				}
				else
				{
					instance = gameObject.GetComponent<GameStateMachine>();
				}
			}
			return instance;
		}
	}

	public GameState CurrentState
	{
		get
		{
			return currentState;
		}
		set
		{
			// The comparison is taken before the assignment so listeners hear only real
			// transitions. Setting the state it already has changes nothing and raises no event.
			bool flag = currentState != value;
			currentState = value;
			if (flag && GameStateMachine.StateChanged != null)
			{
				GameStateMachine.StateChanged(value);
			}
		}
	}

	public float GameDeltaTime
	{
		get
		{
			if (CurrentState == GameState.IsRunning)
			{
				return Time.deltaTime;
			}
			return 0f;
		}
	}

	public int CurrentTargetFrameRate
	{
		get
		{
			return 60;
		}
	}

	private void Reset()
	{
		ResetParams();
		if (GameStateMachine.GameResetEvent != null)
		{
			GameStateMachine.GameResetEvent();
		}
	}

	private void Start()
	{
		// Devices at or below the Mid class get antialiasing turned off before the frame rate is
		// fixed at 60.
		if (DeviceInfo.CurrentClass <= DeviceInfo.DeviceClass.Mid)
		{
			QualitySettings.antiAliasing = 0;
		}
		Application.targetFrameRate = CurrentTargetFrameRate;
		CurrentState = GameState.Launched;
	}

	private void Update()
	{
	}

	private void OnApplicationPause(bool pause)
	{
		// When the app goes to the background during a run on the game screen, the pause screen
		// opens unless the actor has fully collided. An active screen recording is ended either
		// way.
		if (pause)
		{
			if (CurrentState == GameState.IsRunning && UIManager.Instance.CurrentScreen.ID == UIScreens.GameUI)
			{
				BaseUI currentScreen = UIManager.Instance.CurrentScreen;
				if (!SingletonMonoBehaviour<Actor>.Instance.isFullCollided && CurrentState == GameState.IsRunning && (!(currentScreen != null) || currentScreen.ID == UIScreens.GameUI))
				{
					UIManager.Get(UIManager.Instance.PauseScreens()).Open(false);
				}
			}
			if (ScreenRecordManager.Instance.CurrentState == RecordState.startRecord)
			{
				ScreenRecordManager.Instance.OverScreenRecord();
			}
		}
		else
		{
			if (VoiceoverManager.Instance != null)
			{
				VoiceoverManager.Instance.IsVoicePlaying = false;
				VoiceoverManager.Instance.IsBotVoicePlaying = false;
			}
			DlogManager.dlogPauseInfo = true;
		}
	}

	public static bool IsIpad()
	{
		return false;
	}

	public void Pause()
	{
		if (CurrentState == GameState.IsRunning)
		{
			CurrentState = GameState.IsPaused;
			FireOnGamePausedEvent();
		}
		else
		{
			Debug.LogWarning("Not in game to be paused");
		}
	}

	public void Resume()
	{
		if (CurrentState == GameState.IsPaused)
		{
			CurrentState = GameState.IsRunning;
			FireOnGameResumedEvent();
		}
		else
		{
			Debug.LogWarning("Not paused to be resumed");
		}
	}

	public void Menu()
	{
		Reset();
		OpenMap();
	}

	public void OpenMap()
	{
		CurrentState = GameState.Menu;
	}

	public void Restart()
	{
		Reset();
		ResetParams();
		Play();
	}

	public void Replay()
	{
		Reset();
		Play();
	}

	/// <summary>
	/// The state becomes IsRunning before InitRun, so StateChanged listeners already see a running
	/// game when the actor starts.
	/// </summary>
	private void Play()
	{
		CurrentState = GameState.IsRunning;
		SingletonMonoBehaviour<Actor>.Instance.InitRun();
	}

	private void ResetParams()
	{
		SingletonMonoBehaviour<AbilityManager>.Instance.StopAbilities(AbilityType.None);
		SingletonMonoBehaviour<MayhemMeterManager>.Instance.RemoveAllMayhemPoints();
		SingletonMonoBehaviour<ResurrectionManager>.Instance.ResetParams();
		SingletonMonoBehaviour<ScreenShotManager>.Instance.Hide();
		SingletonMonoBehaviour<Actor>.Instance.IsGamePaused = false;
	}

	private void FireOnGamePausedEvent()
	{
		if (OnGamePaused != null)
		{
			OnGamePaused();
		}
	}
	private void FireOnGameResumedEvent()
	{
		if (OnGameResumed != null)
		{
			OnGameResumed();
		}
	}
}
