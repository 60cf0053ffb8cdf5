/*
 * Base predicate for offer conditions; the default IsSatisfied returns false.
 */
using UnityEngine;

public class PreValidCondition : MonoBehaviour
{
    #region Public methods
    public virtual bool IsSatisfied ()
    {
        return false;
    }
    #endregion
}
