/*
 * True only for a logged-in Facebook player who has at least one invitable friend.
 */
using UnityEngine;

public class PreValidConditionInvite : PreValidCondition
{
    #region Public method
    public override bool IsSatisfied ()
    {
        return FacebookManager.IsLoggedIn && FacebookManager.InvitableFriends.Count > 0;
    }
    #endregion
}
