/*
 * Runs one session of the AR shooting game. Start registers the static instance, turns the main
 * music off and wires the HUD buttons. OnStartGame resets the counters and HP and hands spawning
 * to PropsController. When HP reaches 0, GameOver swaps the run UI for the game-over UI and
 * destroys the live props. The counter setters copy each value into its HUD text, and the Score
 * setter also raises the stored best score. The pause paths set Time.timeScale to 0, and OnDisable
 * restores the audio listener and music state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ARGameController : MonoBehaviour
{
    [SerializeField]
    public Camera arCamera;

    [SerializeField]
    private Image articleBlood;

    [SerializeField]
    private Button pauseButton;

    [SerializeField]
    private Button gotoMapButton;

    [SerializeField]
    private Button helpButton;

    [SerializeField]
    private Text frisbeeRedText;

    [SerializeField]
    private Text frisbeeYellowText;

    [SerializeField]
    private Text oilDrumText;

    [SerializeField]
    private Text helicopterText;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    public ARGameOverUI arGameOverUI;

    [SerializeField]
    public ARGameRunUI arGameRunUI;

    [SerializeField]
    public ArGamePauseUI arGamePauseUI;

    [SerializeField]
    public ArGameAchievementsUI arGameAchievementsUI;

    [SerializeField]
    public RankingListUI rankingListUI;

    [SerializeField]
    public ArGameHelpUI arGameHelpUI;

    [SerializeField]
    public CharacterAnimation characterAnimation;

    /// <summary>
    /// Chooses which branch Escape takes in Update and whether OnStartGame and OnApplicationPause
    /// act. It holds the enum's first value, Menu, unless set in the Inspector.
    /// </summary>
    public ARGameController.ARGameState arGameState;

    public System.Action OnGameOver;

    /// <summary>
    /// When true, the pause, ranking and go-to-map handlers and OpenUI in ARGameOverUI send
    /// DlogManager custom events.
    /// </summary>
    public bool dlogInfo;

    /// <summary>
    /// Music-enabled state captured in Start so OnDisable can put the music back the way it was.
    /// </summary>
    private bool orIsMusicEnabled;

    /// <summary>
    /// Time.time at the last OnStartGame. Time.time stops advancing while timeScale is 0, so
    /// GameRunTime leaves out paused time.
    /// </summary>
    private float startGameTime;

    private int score;

    private int frisbeeRedNum;

    private int frisbeeYellowNum;

    private int oilDrumNum;

    private int helicopterNum;

    /// <summary>
    /// Shots counted by ARShootController. Together with EmptyGunNum it gives the hit rate on the
    /// game-over screen.
    /// </summary>
    private int launchesNum;

    private int emptyGunNum;

    /// <summary>
    /// Set in Start. Other scripts reach the controller through Instance, so it is null until this
    /// Start has run.
    /// </summary>
    private static ARGameController instance;

    [HideInInspector]
    private int hp = 10;

    public float GameRunTime
    {
        get { return Time.time - this.startGameTime; }
    }

    /// <summary>
    /// Setting Score updates the HUD text. When the new value beats the stored best, it is saved at
    /// once, so OrScore is at least Score by game-over time.
    /// </summary>
    public int Score
    {
        get { return this.score; }
        set
        {
            this.score = value;
            this.scoreText.text = value.ToString();
            if (this.OrScore < value)
            {
                this.OrScore = value;
            }
        }
    }

    public int FrisbeeRedNum
    {
        get { return this.frisbeeRedNum; }
        set
        {
            this.frisbeeRedNum = value;
            this.frisbeeRedText.text = value.ToString();
        }
    }

    public int FrisbeeYellowNum
    {
        get { return this.frisbeeYellowNum; }
        set
        {
            this.frisbeeYellowNum = value;
            this.frisbeeYellowText.text = value.ToString();
        }
    }

    public int OilDrumNum
    {
        get { return this.oilDrumNum; }
        set
        {
            this.oilDrumNum = value;
            this.oilDrumText.text = value.ToString();
        }
    }

    public int HelicopterNum
    {
        get { return this.helicopterNum; }
        set
        {
            this.helicopterNum = value;
            this.helicopterText.text = value.ToString();
        }
    }

    public int LaunchesNum
    {
        get { return this.launchesNum; }
        set { this.launchesNum = value; }
    }

    public int EmptyGunNum
    {
        get { return this.emptyGunNum; }
        set { this.emptyGunNum = value; }
    }

    /// <summary>
    /// An equal value does nothing. A drop plays the lose-HP sound and a rise plays the gain sound,
    /// then the bar is redrawn.
    /// </summary>
    public int HP
    {
        get { return this.hp; }
        set
        {
            if (this.hp != value)
            {
                if (this.hp > value)
                {
                    ArGameSoundController.Instance.Play2DScound(ArGameSoundController.SoundType.ReductionHP);
                }
                else if (this.hp < value)
                {
                    ArGameSoundController.Instance.Play2DScound(ArGameSoundController.SoundType.AddHP);
                }


                this.hp = value;
                // The bar is 21 units wide per HP and shifts left by half the lost width, so its
                // left edge stays in place. At HP 6 the width is 126 and x is -10.5 * 4 = -42.
                this.articleBlood.rectTransform.SetLocalPositionX(-10.5f * (10 - value));
                this.articleBlood.rectTransform.sizeDelta = new Vector2(21 * value, 46);

                // GameOver runs only when the new value is exactly 0.
                if (this.hp == 0)
                {
                    this.GameOver();
                }
            }
        }
    }

    public static ARGameController Instance
    {
        get { return ARGameController.instance; }
    }

    /// <summary>
    /// Best score kept across sessions through CustomPlayerPrefs under "ArScore".
    /// </summary>
    public int OrScore
    {
        get { return CustomPlayerPrefs.GetInt("ArScore"); }
        set { CustomPlayerPrefs.SetInt("ArScore", value, true); }
    }

    /// <summary>
    /// Records the music state before switching the main music off, so OnDisable can restore it.
    /// </summary>
    private void Start()
    {
        ARGameController.instance = this;

        this.orIsMusicEnabled = SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled;
        SingletonMonoBehaviour<MusicManager>.Instance.SetMainMusic(false);

        // The help panel opens on its own only the first time, tracked by the "ArGameHelpUI" flag.
        if (!CustomPlayerPrefs.GetBool("ArGameHelpUI"))
        {
            CustomPlayerPrefs.SetBool("ArGameHelpUI", true, true);

            this.arGameHelpUI.OpenUI();
        }

        this.helpButton.onClick.AddListener(this.OpenHelpUI);
        this.pauseButton.onClick.AddListener(this.OnPauseGame);
        // The HUD's map button reuses the pause panel's go-to-map handler.
        this.gotoMapButton.onClick.AddListener(this.arGamePauseUI.OnGotoMap);
    }

    /// <summary>
    /// Re-enables the current audio listener and restores music to the state captured in Start.
    /// </summary>
    void OnDisable()
    {
        SoundsManager.GetCurrentAudioListener().enabled = true;
        if (this.orIsMusicEnabled)
        {
            SingletonMonoBehaviour<MusicManager>.Instance.EnableMusic();
        }
        else
        {
            SingletonMonoBehaviour<MusicManager>.Instance.DisableMusic();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pauses only when the app goes to the background during a run. This follows the same
        // steps as OnPauseGame, but without the log event.
        if (pauseStatus && this.arGameState == ARGameState.Run)
        {
            this.arGameState = ARGameController.ARGameState.Pause;
            Time.timeScale = 0;

            this.arGamePauseUI.OpenUI();
        }
    }

    void OpenHelpUI()
    {
        this.arGameHelpUI.OpenUI();
    }

    public void OnStartGame()
    {
        // Ignored while a game is already running, so a replay from the Over or Menu state
        // proceeds.
        if (this.arGameState != ARGameController.ARGameState.Run) //開始遊戲
        {
            this.helpButton.gameObject.SetActive(false);
            this.pauseButton.gameObject.SetActive(true);
            this.gotoMapButton.gameObject.SetActive(false);
            this.startGameTime = Time.time;
            this.EmptyGunNum = 0;
            // Counters are reset through their setters, so the HUD texts read 0 again.
            this.FrisbeeRedNum = 0;
            this.FrisbeeYellowNum = 0;
            this.LaunchesNum = 0;

            this.HelicopterNum = 0;
            this.OilDrumNum = 0;
            this.Score = 0;
            // Going through the setter redraws the bar. It plays the gain sound when the previous
            // game ended below 10.
            this.HP = 10;
            this.arGameState = ARGameController.ARGameState.Run;

            // Prop spawning starts only after the state is Run.
            PropsController.Instance.StartArGame();
        }
    }

    void Update()
    {
        // Escape first closes the topmost overlay, in order: ranking, help, achievements. The
        // pause and game-over screens then leave to the map. Each branch returns, so one press
        // does one thing.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (this.rankingListUI.gameObject.activeInHierarchy)
            {
                this.rankingListUI.gameObject.SetActive(false);
                return;
            }

            if (this.arGameHelpUI.gameObject.activeInHierarchy)
            {
                this.arGameHelpUI.gameObject.SetActive(false);
                return;
            }

            if (this.arGameAchievementsUI.gameObject.activeInHierarchy)
            {
                this.arGameAchievementsUI.gameObject.SetActive(false);
                return;
            }

            if (this.arGamePauseUI.gameObject.activeInHierarchy)
            {
                this.arGamePauseUI.OnGotoMap();
                return;
            }

            if (this.arGameOverUI.gameObject.activeInHierarchy)
            {
                this.arGameOverUI.OnGotoMap();
                return;
            }

            if (this.arGameRunUI.gameObject.activeInHierarchy)
            {
                // On the run screen, Escape pauses a running game and otherwise leaves to the map.
                if (this.arGameState == ARGameController.ARGameState.Run)
                {
                    OnPauseGame();
                }
                else
                {
                    this.arGamePauseUI.OnGotoMap();
                }
                return;
            }
        }
    }


    /// <summary>
    /// Freezes physics and Time.time by setting timeScale to 0, then opens the pause panel. The
    /// current state is not checked.
    /// </summary>
    public void OnPauseGame()
    {
        if (this.dlogInfo)
        {
            DlogManager.DlogCustomEvent("ARGameOnClick", "ARGameRunUI", "PauseGame");
        }

        this.arGameState = ARGameController.ARGameState.Pause;
        Time.timeScale = 0;

        this.arGamePauseUI.OpenUI();
    }

    /// <summary>
    /// Full refill through the HP setter, so the sound plays and the bar updates.
    /// </summary>
    public void ResetHP()
    {
        this.HP = 10;
    }

    /// <summary>
    /// The game-over UI's OpenUI saves achievement progress and submits the score. Every PropsBase
    /// under the launch parent is then destroyed, so no prop stays in the scene.
    /// </summary>
    void GameOver()
    {
        this.arGameState = ARGameState.Over;
        this.arGameRunUI.EndUI();
        this.arGameOverUI.OpenUI();

        PropsBase[] propsBases = LaunchController.Instance.propsParent.GetComponentsInChildren<PropsBase>();

        foreach (var i in propsBases)
        {
            Destroy(i.gameObject);
        }

    }

    /// <summary>
    /// Menu before the first start, Run while playing, Pause after OnPauseGame or an app pause, and
    /// Over once HP hits 0.
    /// </summary>
    public enum ARGameState
    {
        Menu,
        Run,
        Pause,
        Over
    }
}
