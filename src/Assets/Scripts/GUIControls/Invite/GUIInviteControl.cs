/*
 * Lists invitable Facebook friends as leaderboard entries inside the inherited scroll view,
 * reusing GUILeaderboardControl's shared static cell pool. Show lets the base register the
 * provider and activate the view, then sizes the view from the friend count and reloads its data.
 * Each cell is initialised with ZoneUnlockGateID. GetUsersToShow returns null, so no scored users
 * take part.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIInviteControl : GUILeaderboardControl
{
    private const string INVITE_OFFER = "gui.navigationbar.title.inviteOffer";
    private const int MAX_ENTRIES_TO_SHOW = 6;

    #region variables
    [SerializeField] private GUIScrollViewConterSetter contentSetter;
    [SerializeField] private tk2dTextMesh panelTitleText;
    #endregion

    #region properties
    public int ZoneUnlockGateID
    {
        get;
        set;
    }
    #endregion

    #region methods
    #region GUIControl impl
    public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        base.Show(onFinished, immediately, delay, callInvokes);

        int entriesCount = FacebookManager.InvitableFriends.Count;
        // 9 friends give ShowEntries 6, TotalEntries 9 and an enabled background button; 4 friends
        // give 4, 4 and a disabled one.
        contentSetter.ShowEntries = entriesCount < MAX_ENTRIES_TO_SHOW ? entriesCount : MAX_ENTRIES_TO_SHOW;
        contentSetter.TotalEntries = entriesCount;
        scrollView.BackgroundBtnEnabled = entriesCount > MAX_ENTRIES_TO_SHOW;

        contentSetter.ResizeScrollView();
        scrollView.gameObject.SetActive(true);
        scrollView.ResetData(true);

        // On the game-over screen the title is set to the INVITE_OFFER string as it stands;
        // elsewhere the existing text is kept.
        this.panelTitleText.text = UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI? INVITE_OFFER:this.panelTitleText.text;
    }
    #endregion

    #region GUILeaderboardControl impl
    public override void Hide(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        // Runs the base teardown, which deactivates the scroll view, moves its content back to the
        // origin and clears it.
        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    public override int GetLockedCellIndex()
    {
        return -1;
    }

    public override int GetCellsCount()
    {
        int friendsCount = FacebookManager.InvitableFriends.Count;
        return friendsCount;
    }

    public override Transform CellForIndex(int cellIndex)
    {
        int index = -1;

        // The friend at position cellIndex in InvitableFriends gets a cell; an index past the end
        // returns null.
        foreach (FacebookUser facebookUser in FacebookManager.InvitableFriends)
        {
            index++;
            if (index == cellIndex)
            {
                GUILeaderboardEntry entry = GetCell();
                entry.Initialize(facebookUser, ZoneUnlockGateID);

                return entry.transform;
            }
        }

        return null;
    }

    protected override GUILeaderboardEntry GetCell()
    {
        GUILeaderboardEntry entry = cellsPool.Count > 0 ? cellsPool.Pop() : Instantiate(template) as GUILeaderboardEntry;
        entry.gameObject.SetActive(true);
        // When the view reports no CellsRect, the width falls back to ScreenDimentions.Width minus
        // the offset on both sides.
        float width = scrollView.CellsRect == null? ScreenDimentions.Width - GUILayouter.DEFAULT_OFFSET * 2 : scrollView.CellsRect.Value.size.x;
        entry.SetEntrySize(new Rect(0, 0, width, scrollView.CellHeight));

        return entry;
    }

    protected override List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
    {
        return null;
    }
    #endregion
    #endregion
}
