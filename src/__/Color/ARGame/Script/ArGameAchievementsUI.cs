/*
 * Tracks AR-game achievements. Definitions come from a CSV asset, grouped by a stat key, and each
 * key's running total is stored in CustomPlayerPrefs as "ARGame-<key>". SaveData runs at game
 * over: it adds the finished game's counts to those totals and flags whether any target was newly
 * reached. UpdateAchievementsUI runs when the panel opens and creates or refreshes one
 * AchievementsItem row per achievement. It colours completed rows and marks completions seen for
 * the first time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ArGameAchievementsUI : MonoBehaviour
{
    [SerializeField]
    private TextAsset achievementsDataTextAsset;

    /// <summary>
    /// Filled lazily by AchievementsData. Maps each stat key to the achievements that count that
    /// stat.
    /// </summary>
    private Dictionary<string, List<Achievements>> achievementsData;

    [SerializeField]
    private AchievementsItem achievementsItem;

    [SerializeField]
    private Color completeColor;

    [SerializeField]
    private Color ongoingColor;

    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private UITweenPosition tweenPos;

    [SerializeField]
    private Button closeButton;

    private static Dictionary<string, int> sd;

    /// <summary>
    /// Rows created so far, keyed by achievement id, so reopening the panel reuses rows instead of
    /// cloning new ones.
    /// </summary>
    private Dictionary<string, AchievementsItem> achievementsItemDictionary = new Dictionary<string, AchievementsItem>();

    public Dictionary<string,List<Achievements>> AchievementsData
    {
        get 
        {
            // Parsed once. A line with an empty first field is skipped. Otherwise field 0 is the
            // id, field 1 the stat key and field 2 the integer target. A non-numeric target makes
            // int.Parse throw. Achievements sharing a key are listed together in file order.
            if (this.achievementsData == null)
            {
                string[,] str = CSVReader.SplitCsvGrid(this.achievementsDataTextAsset.text);

                this.achievementsData = new Dictionary<string, List<Achievements>>();

                for (int i = 0; i < str.GetUpperBound(1); i++)
                {
                    Achievements achievements = new Achievements();
                    string key = string.Empty;

                    if (!string.IsNullOrEmpty(str[0, i]))
                    {
                        for (int j = 0; j < str.GetUpperBound(0) ; j++)
                        {
                            switch (j)
                            {
                                case 0: achievements.id = str[j, i]; break;
                                case 1: key = str[j, i]; break;
                                case 2: achievements.target = int.Parse(str[j, i]); break;
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }

                    if (this.achievementsData.ContainsKey(key))
                    {
                        this.achievementsData[key].Add(achievements);
                    }
                    else
                    {
                        List<Achievements> as1 = new List<Achievements>();
                        as1.Add(achievements);
                        this.achievementsData.Add(key, as1);
                    }
                }
            }

            return this.achievementsData;
        }
    }

    public void UpdateAchievementsUI()
    {
        int i = 0;

        foreach (var v in this.AchievementsData)
        {
            // The stored total is shared by every achievement under the same key, each with its
            // own target.
            int shootNum = CustomPlayerPrefs.GetInt(string.Format("ARGame-{0}",v.Key));
           
            string ieText = string.Empty;
            foreach (var ie in v.Value)
            {
                // Counts every achievement shown, which later sizes the scroll content.
                i++;

                Color textColor = this.ongoingColor;
                Color bgColor = new Color(201f / 255f, 201f / 255f, 201f / 255f, 1);

                bool isNewAch = false;
                if (ie.target <= shootNum)
                {
                    ieText = LocalisationManager.Instance.GetTextByKey("gui.ArGame.Achievements.Complete");
                    textColor = this.completeColor;
                    bgColor = new Color(100f / 255f, 183f / 255f, 3f / 255f, 1);

                    // True only the first time a completed achievement is displayed. Setting the
                    // "<id>-NewAch" flag makes later openings show it as already seen.
                    isNewAch = !CustomPlayerPrefs.GetBool(string.Format("{0}-NewAch", ie.id));

                    if (isNewAch)
                    {
                        CustomPlayerPrefs.SetBool(string.Format("{0}-NewAch",ie.id),true);
                    }
                }
                else
                {
                    // Progress such as "3/10 " followed by the localized ongoing text.
                    ieText = string.Format("{0}/{1} {2}",shootNum.ToString(),ie.target,LocalisationManager.Instance.GetTextByKey("gui.ArGame.Achievements.ongoing"));
                }

                if (this.achievementsItemDictionary.ContainsKey(ie.id))
                {
                    this.achievementsItemDictionary[ie.id].InitUI(LocalisationManager.Instance.GetTextByKey(string.Format("{0}.Title", ie.id)), v.Key, LocalisationManager.Instance.GetTextByKey(string.Format("{0}.explain", ie.id)), ieText, textColor, bgColor, isNewAch);
                }
                else
                {
                    // A new row is cloned from the template, placed under the content rect with
                    // unit scale, and remembered by id.
                    AchievementsItem ai = Instantiate(this.achievementsItem);
                    ai.transform.parent = this.rectTransform;
                    ai.transform.localScale = Vector3.one;
                    ai.gameObject.SetActive(true);
                    ai.InitUI(LocalisationManager.Instance.GetTextByKey(string.Format("{0}.Title", ie.id)), v.Key, LocalisationManager.Instance.GetTextByKey(string.Format("{0}.explain", ie.id)), ieText, textColor, bgColor, isNewAch);

                    this.achievementsItemDictionary.Add(ie.id, ai);
                }
            }
        }

        // Each row is 171 units tall and the content is centred. With 5 rows the height is 855 and
        // y is 855 / -2, which integer division makes -427.
        this.rectTransform.sizeDelta = new Vector2(0, i * 171);
        this.rectTransform.SetLocalPositionY(i * 171 / -2);
    }

    public void OpenUI()
    {
        this.gameObject.SetActive(true);

        // Rows are refreshed before the slide-in tween, so progress shown is current.
        this.UpdateAchievementsUI();

        this.tweenPos.ResetToBeginning();
        this.tweenPos.PlayForward();
    }

    public void EndUI()
    {
        this.tweenPos.PlayReverse();
    }

    void Start()
    {
        this.closeButton.onClick.AddListener(this.OnClose);
    }

    /// <summary>
    /// Plays the reverse tween and deactivates the panel straight away.
    /// </summary>
    private void OnClose()
    {
        this.EndUI();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// For each stat key, this game's count is added to the stored total. isnew grows when the
    /// number of targets reached differs between the old and new totals. Keys missing from the
    /// switch are left unchanged.
    /// </summary>
    public void SaveData( GameObject newActTips)
    {
        int isnew = 0;

        foreach (var v in this.AchievementsData)
        {
            switch (v.Key)
            {
                case "GameOverNum": 
                    int gameOverNum = CustomPlayerPrefs.GetInt(string.Format("ARGame-{0}", v.Key));

                    // GameOverNum goes up by one per call. With targets 1 and 5, an old total of 4
                    // reaches one target and the new total of 5 reaches two, so it counts as new.
                    if (v.Value.Count(o => o.target <= gameOverNum) != v.Value.Count(o => o.target <= (gameOverNum + 1)))
                    {
                        isnew++;
                    }

                    CustomPlayerPrefs.SetInt(string.Format("ARGame-{0}", v.Key),gameOverNum + 1, true);
                    break;

                case "ShootFrisbee":
                    int shootFrisbee = CustomPlayerPrefs.GetInt(string.Format("ARGame-{0}", v.Key));
                    // ShootFrisbee adds red and yellow hits together. ShootFrisbeeYellow below
                    // counts yellow alone.
                    int newShootFrisbee = shootFrisbee + ARGameController.Instance.FrisbeeRedNum + ARGameController.Instance.FrisbeeYellowNum;
                    if (v.Value.Count(o => o.target <= shootFrisbee) != v.Value.Count(o => o.target <= newShootFrisbee))
                    {
                        isnew++;
                    }

                    CustomPlayerPrefs.SetInt(string.Format("ARGame-{0}", v.Key), newShootFrisbee, true);
                    break;

                case "ShootFrisbeeYellow":
                    int shootFrisbeeYellow = CustomPlayerPrefs.GetInt(string.Format("ARGame-{0}", v.Key));
                    int newShootFrisbeeYellow = shootFrisbeeYellow + ARGameController.Instance.FrisbeeYellowNum;
                    if (v.Value.Count(o => o.target <= shootFrisbeeYellow) != v.Value.Count(o => o.target <= newShootFrisbeeYellow))
                    {
                        isnew++;
                    }

                    CustomPlayerPrefs.SetInt(string.Format("ARGame-{0}", v.Key), newShootFrisbeeYellow, true);
                    break;

                case "ShootHelicopter":
                    int shootHelicopter = CustomPlayerPrefs.GetInt(string.Format("ARGame-{0}", v.Key));
                    int newShootHelicopter = shootHelicopter + ARGameController.Instance.HelicopterNum;
                    if (v.Value.Count(o => o.target <= shootHelicopter) != v.Value.Count(o => o.target <= newShootHelicopter))
                    {
                        isnew++;
                    }

                    CustomPlayerPrefs.SetInt(string.Format("ARGame-{0}", v.Key), newShootHelicopter, true);
                    break;

                case "ShootOilDrum":
                    int shootOilDrum = CustomPlayerPrefs.GetInt(string.Format("ARGame-{0}", v.Key));
                    int newShootOilDrum = shootOilDrum + ARGameController.Instance.OilDrumNum;
                    if (v.Value.Count(o => o.target <= shootOilDrum) != v.Value.Count(o => o.target <= newShootOilDrum))
                    {
                        isnew++;
                    }

                    CustomPlayerPrefs.SetInt(string.Format("ARGame-{0}", v.Key), newShootOilDrum, true);
                    break;

                case "Score":
                    int score = CustomPlayerPrefs.GetInt(string.Format("ARGame-{0}", v.Key));
                    // The stored value becomes the highest of this score, the previous stored
                    // value and OrScore, so it never drops.
                    int newScore = Mathf.Max(ARGameController.Instance.Score, score);
                    newScore = Mathf.Max(newScore, ARGameController.Instance.OrScore);
                    if (v.Value.Count(o => o.target <= score) != v.Value.Count(o => o.target <= newScore))
                    {
                        isnew++;
                    }

                    CustomPlayerPrefs.SetInt(string.Format("ARGame-{0}", v.Key), newScore, true);
                    break;

            }
        }

        newActTips.SetActive(isnew > 0);
    }

    /// <summary>
    /// One CSV line's id and target. The stat key lives in the dictionary that holds the list.
    /// </summary>
    public class Achievements
    {
        public string id;
        public int target;
    }

}
