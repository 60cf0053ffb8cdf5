using UnityEngine;
using TinyTeam.SB;

/// <summary>
/// Класс-предикат, который может проверять количество дней со времени последнего входа в игру.
/// </summary>
public class PreValidConditionNode : PreValidCondition
{
    #region Serializable fields
    /// <summary>
    /// Ключ для количества дней, прошедших с последнего входа в игру,
    /// проверяем для того, чтобы не присылать предложение игроку,
    /// который не заходил в игру допустим 30 дней.
    /// </summary>
    [SerializeField]
    private string nodeNumberKey = null;
    [SerializeField]
    private int nodeNumberDefault = 1;
    #endregion

    #region Public method
    /// <summary>
    /// An empty key uses the inspector default without a remote lookup. Passes once the available
    /// node reaches the threshold, e.g. threshold 3 passes from node 3.
    /// </summary>
    public override bool IsSatisfied ()
    {
        int nodeNumber = string.IsNullOrEmpty(nodeNumberKey)
            ? nodeNumberDefault
            : SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.OFFER_RESOURCES, nodeNumberKey, nodeNumberDefault);        
        return (Profile.Instance.AvailableNode >= nodeNumber);
    }
    #endregion
}
