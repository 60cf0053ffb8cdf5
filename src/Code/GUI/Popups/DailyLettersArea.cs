/*
 * Shows the daily word as 3D letter items, together with a progress bar, a timer label and the
 * current mission description. RecreateLetters reads the word and the collected count from
 * DailyBonusManager. Letters up to the collected count get the opened material, the rest get the
 * closed one, and unused slots are hidden. The timer and progress properties only write, and do
 * nothing when their widget is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyLettersArea : MonoBehaviour
{
    [SerializeField]
    private Scrollbar progress; // For progress scrollBar
    [SerializeField]
    private Text timerLabel;
    [SerializeField]
    private Text taskDesc;
    [SerializeField]
    private List<LettersItem> tranLetters;
    [SerializeField]
    private Material openedMaterial;
    [SerializeField]
    private Material closedMaterial;

    /// <summary>
    /// An index past the end of the slot list is ignored, so a word longer than the slots shows
    /// only its first letters.
    /// </summary>
    public void SetLetters (int index, char letters,bool isActive)
    {
        if (index < tranLetters.Count) {
            tranLetters [index].gameObject.SetActive (true);
            if (isActive) {
                tranLetters [index].SetLetters (letters, isActive, openedMaterial);
            } else {
                tranLetters [index].SetLetters (letters, isActive, closedMaterial);
            }
        }
    }

    void OnEnable ()
    {
        if (taskDesc != null && !Profile.Instance.OlympicGames) {
            Mission mission = MissionManager.Instance.CurrentMission;
            if (mission != null) {
                // The description is wrapped in grey, %tag_target% is replaced by the first target
                // value in green, and the whole string is uppercased.
                string des = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey (mission.Description) + "</color>";
                des = des.Replace ("%tag_target%", "<color=\"#64B804FF\">" + mission.TargetValues [0].FloatToString () + "</color>");
                taskDesc.text = des.ToUpper ();
            }
        }
    }

    public string timerMsg
    {
        set {
            // The double negation uses Unity's object-to-bool conversion, so a missing or
            // destroyed label is skipped.
            if (!!timerLabel) {
                timerLabel.text = value;
            }
        }
    }

    public float progressValue
    {
        set {
            if (!!progress) {
                progress.size = value;
            }
        }
    }

    internal void RecreateLetters ()
    {
        string word = DailyBonusManager.Instance.CurrentWord;
        int targetNum = DailyBonusManager.Instance.CollectedWord.Length;
        int max = Mathf.Max (word.Length, tranLetters.Count);
        int letterNum = word.Length;
        for (int i = 0; i < max; i++) {
            if (i < letterNum) {
                SetLetters (i, word [i], i < targetNum);
            } else {
                tranLetters [i].gameObject.SetActive (false);
            }
        }
    }
}
