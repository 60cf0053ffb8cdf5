/*
 * Popup hosting the invite list. It keeps the list's gate ID in step with its own and logs one
 * Invite offer event when friends were invited while it was open.
 */
using UnityEngine;

public class GUIInvitePopup : GUIPopup
{
    #region variables
    [SerializeField] private GUIInviteControl inviteControl;
    private int zoneUnlockGateID;

    private int invitedFriendsCount;
    #endregion

    #region properties
    public int ZoneUnlockGateID
    {
        get
        {
            return this.zoneUnlockGateID;
        }

        set
        {
            // Forwards only on change; both values start at 0, so a first assignment of 0 needs no
            // forwarding.
            if (this.zoneUnlockGateID != value)
            {
                this.zoneUnlockGateID = value;
                inviteControl.ZoneUnlockGateID = this.zoneUnlockGateID;
            }
        }
    }
    #endregion

    #region methods
    public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        // Snapshot compared in Hide: any growth, one invite or many, logs a single event.
        this.invitedFriendsCount = FacebookManager.InvitedFriends.Count;
        base.Show(onFinished, immediately, delay, callInvokes);
    }

    #region GUIPopup impl
    public override void Hide(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        // The wrapper runs the check when the base hide calls back, then passes the control on to
        // the caller's callback if one was given.
        System.Action<GUIControl> onFinishedNew = delegate(GUIControl control)
        {
            if (FacebookManager.InvitedFriends.Count > invitedFriendsCount)
            {
                OfferManager.Instance.LogEvent(OfferEventType.Invite, true);
            }

            if (onFinished != null)
            {
                onFinished(control);
            }
        };

        base.Hide(onFinishedNew, immediately, delay, callInvokes);
    }
    #endregion
    #endregion
}
