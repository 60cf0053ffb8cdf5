using UnityEngine;
using TinyTeam.SB;

/// <summary>
/// Класс-предикат, который может проверять время, проведенное в игре.
/// </summary>
public class PreValidConditionTotalTime : PreValidCondition
{
    #region Serializable fields
    /// <summary>
    /// Ключ для проверки отыграл ли игрок необходимое количество времени.
    /// </summary>
    [SerializeField]
    private int totalTimeDefault = 1;
    [SerializeField]
    private string totalTimeKey = string.Empty;
    #endregion

    #region Public method
    /// <summary>
    /// The threshold is read in minutes and multiplied by 60 before comparing, so the default 1
    /// means 60.
    /// </summary>
    public override bool IsSatisfied ()
    {
        int gameTimeInMinute = SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.OFFER_RESOURCES, totalTimeKey, totalTimeDefault);
        return (Profile.Instance.TotalGameActiveTime >= gameTimeInMinute * 60f);
    }
    #endregion
}
