/*
 * Daily bonus message variant that exposes its title label and rebuilds its letter area through
 * SowLetters.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMessageDailyBonus : InGameMessageInfo
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private DailyLettersArea lattersArea;

    public Text TitleText
    {
        get
        {
            return titleText;
        }
    }

    internal void SowLetters()
    {
        lattersArea.RecreateLetters();
    }
}
