/*
 * Shows the end-of-game summary. OpenUI logs, submits the best score, and lets the achievements UI
 * add this game's counts and toggle the new-achievement marker. It then fills the summary texts
 * from ARGameController and slides the panel in. The buttons replay the game, return to the map by
 * destroying the controller's object, or open the ranking and achievements panels.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System;

public class ARGameOverUI : MonoBehaviour
{
    [SerializeField]
    private Button playButton;

    [SerializeField]
    private Button gotoBackButton;

    [SerializeField]
    private Button rankingButton;

    [SerializeField]
    private Button achievementButton;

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
    private Text orScoreText;

    [SerializeField]
    private Text launchesNumText;

    [SerializeField]
    private Text hitRateText;

    [SerializeField]
    private GameObject orScoreObject;

    [SerializeField]
    private GameObject maxScoreObject;

    [SerializeField]
    private UITweenPosition tweenPos;

    [SerializeField]
    private TextAsset arGameTitleTextAsset;

    private Dictionary<int, string> arGameTitleDate;

    [SerializeField]
    private GameObject newActTips;

    public void OpenUI()
    {
        if (ARGameController.Instance.dlogInfo)
        {
            DlogManager.DlogCustomEvent("ARGameEven", "ARGameRunTime", ARGameController.Instance.GameRunTime.ToString());
            DlogManager.DlogCustomEvent("ARGameEven", "ARGameScore", ARGameController.Instance.Score.ToString());
        }

        // The Score setter already raises OrScore, so this submits the best score ever reached.
        ARMessageManager.Instance.SubmitScoreData(Math.Max(ARGameController.Instance.Score, ARGameController.Instance.OrScore), 1);
        // Adds this game's counts to the stored achievement totals and shows newActTips if any
        // target was newly reached. Each call adds the counts again.
        ARGameController.Instance.arGameAchievementsUI.SaveData(this.newActTips);

        this.gameObject.SetActive(true);
        this.frisbeeRedText.text = "X" + ARGameController.Instance.FrisbeeRedNum.ToString();
        this.frisbeeYellowText.text = "X" + ARGameController.Instance.FrisbeeYellowNum.ToString();
        this.oilDrumText.text = "X" + ARGameController.Instance.OilDrumNum.ToString();
        this.helicopterText.text = "X" + ARGameController.Instance.HelicopterNum.ToString();
        this.scoreText.text = ARGameController.Instance.Score.ToString();
        this.orScoreText.text = LocalisationManager.Instance.GetTextByKey("gui.argame.gameover.historicHighest") + ARGameController.Instance.OrScore.ToString();

        this.launchesNumText.text = LocalisationManager.Instance.GetTextByKey("gui.argame.gameover.LaunchesNum") + "<Color=#FE7911FF> " + ARGameController.Instance.LaunchesNum.ToString() + "</Color>";
        // Hit rate is 100 minus the empty-shot percentage, truncated to an int. With 8 launches
        // and 3 empty shots this is 100 - 37.5 = 62.5, shown as "62%". With 0 launches it shows
        // "0%".
        this.hitRateText.text = LocalisationManager.Instance.GetTextByKey("gui.argame.gameover.LaunchesProbability") + "<Color=#FE7911FF> " + (
            ARGameController.Instance.LaunchesNum == 0
            ? "0%"
            : ( (int)(100 - ((float)ARGameController.Instance.EmptyGunNum / ARGameController.Instance.LaunchesNum * 100))).ToString() + "%") + "</Color>";

        // OrScore is never below Score here, so a new record makes them equal and shows the
        // max-score badge. Otherwise the historic-best line shows.
        this.orScoreObject.SetActive(ARGameController.Instance.OrScore > ARGameController.Instance.Score);
        this.maxScoreObject.SetActive(ARGameController.Instance.OrScore <= ARGameController.Instance.Score);

        this.tweenPos.ResetToBeginning();
        this.tweenPos.PlayForward();
    }

    public void Start()
    {
        this.playButton.onClick.AddListener(this.StartGame);
        this.gotoBackButton.onClick.AddListener(this.OnGotoMap);

        this.rankingButton.onClick.AddListener(this.OnRanking);
        // The ranking button is visible only when OnLineSetting reports IosSettingShow.
        this.rankingButton.gameObject.SetActive(OnLineSetting.instance.IosSettingShow);

        this.achievementButton.onClick.AddListener(this.OnOpenAchievement);
    }

    void OnOpenAchievement()
    {
        ARGameController.Instance.arGameAchievementsUI.OpenUI();
    }

    void OnRanking()
    {
        if (ARGameController.Instance.dlogInfo)
        {
            DlogManager.DlogCustomEvent("ARGameOnClick", "ARGameOverUI", "OnRanking");
        }

        ARGameController.Instance.rankingListUI.OpenUI();
    }

    /// <summary>
    /// Re-enables the UI camera, opens the map screen and destroys the controller's GameObject.
    /// Unity then calls the controller's OnDisable, which restores the audio.
    /// </summary>
    public void OnGotoMap()
    {
        if (ARGameController.Instance.dlogInfo)
        {
            DlogManager.DlogCustomEvent("ARGameOnClick", "ARGameOverUI", "GotoMap");
        }

        UIManager.Instance.UICamera.enabled = true;
        UIManager.Get(UIScreens.MapUI).Open(false);
        Destroy(ARGameController.Instance.gameObject);
    }

    /// <summary>
    /// Logs the replay whatever dlogInfo is, hides this panel, and slides the run UI in.
    /// OnStartGame proceeds because the state is Over.
    /// </summary>
    void StartGame() 
    {
        DlogManager.DlogCustomEvent("ARGameOnClick", "ARGameOverUI", "RePlay");

        this.EndUI();
        ARGameController.Instance.arGameRunUI.OpenUI();
        ARGameController.Instance.OnStartGame();
    }

    public void EndUI()
    {
        this.gameObject.SetActive(false);
        this.tweenPos.PlayReverse();
    }

    /// <summary>
    /// Built once from the CSV asset and cached. The first field of each line is parsed as the int
    /// key and the second is the text. A non-numeric or repeated key throws.
    /// </summary>
    private Dictionary<int,string> ArGameTitleDate {
        get {
            if (this.arGameTitleDate == null)
            {
                //读取CSV文件中的数据
                string[,] str = CSVReader.SplitCsvGrid(this.arGameTitleTextAsset.text);
                this.arGameTitleDate = new Dictionary<int, string>();
                for (int i = 0; i < str.GetUpperBound(1); i++)
                {
                    this.arGameTitleDate.Add(int.Parse(str[0, i]), str[1, i]);
                }
            }

            return this.arGameTitleDate;
        }
    }
}
