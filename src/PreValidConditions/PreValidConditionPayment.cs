/*
 * Condition whose IsSatisfied returns true in every case, so it never blocks on its own.
 */
using UnityEngine;

public class PreValidConditionPayment : PreValidCondition
{
    #region Serializable fields
    [SerializeField]
    private int lastPaymentInDayDefault = 20;
    [SerializeField]
    private string lastPaymentInDayKey = string.Empty;
    #endregion

    #region Public method
    public override bool IsSatisfied ()
    {
        return true;
    }
    #endregion
}
