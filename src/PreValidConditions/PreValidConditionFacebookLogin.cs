using UnityEngine;
using TinyTeam.SB;

/// <summary>
/// Класс отвечает за то можно ли показать предложение залогинится на данный момент с точки зрения
/// залогинен ли игрок или нет. Можно указать два состояния либо предложение делается только залогиненому
/// либо нет и возможно несколько комбинаций.
/// </summary>
public class PreValidConditionFacebookLogin : PreValidCondition
{
    #region Serializable fields
    [SerializeField]
    private bool isLoggedIn = false;
    #endregion

    #region Public method
    /// <summary>
    /// True when the login state equals isLoggedIn. When set, only logged-in players pass; when
    /// cleared, only logged-out ones.
    /// </summary>
    public override bool IsSatisfied()
    {
        return (isLoggedIn) ? FacebookManager.IsLoggedIn : !FacebookManager.IsLoggedIn;
    }
    #endregion
}
