/*
 * Condition whose IsSatisfied returns false in every case, so it never reports itself as met.
 */
using UnityEngine;
using TinyTeam.SB;

public class PreValidConditionVideo : PreValidCondition
{
    #region Serializable fields
    [SerializeField]
    private int lastShowVideoInMinutesDefault = 30;
    [SerializeField]
    private string lastShowVideoInMinutesKey = string.Empty;
    #endregion

    #region Public method
    public override bool IsSatisfied ()
    {
        return false;
    }
    #endregion
}
