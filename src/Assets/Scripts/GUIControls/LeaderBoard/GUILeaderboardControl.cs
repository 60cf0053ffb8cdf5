/*
 * Drives a grid scroll view from a leaderboard: scored users from GetUsersToShow come first, then
 * invitable Facebook friends, in one continuous index space. The view calls GetCellsCount,
 * CellForIndex and ReturnCellToPool. Cells come from a protected static stack shared with every
 * subclass, so pooled entries move between controls of this family. Show registers this control as
 * provider before the view refreshes, and Hide tears the view down at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUILeaderboardControl : GUIControl, IScrollViewData
{
	#region variables
    protected static Stack<GUILeaderboardEntry> cellsPool = new Stack<GUILeaderboardEntry>();

    [SerializeField] protected GUIScrollViewWithGrid scrollView;
    [SerializeField] protected GUILeaderboardEntry template;
    [SerializeField] protected LeaderboardType leaderboardType;
    #endregion

	#region methods
    #region IScrollViewData impl
    public virtual int GetLockedCellIndex()
    {
        // Returns the position of the first Player user: [AI, Player, Friend] gives 1. With no
        // Player the loop ends on the last index, and an empty list gives -1.
        List<User> users = GetUsersToShow(this.leaderboardType);
        int index = -1;

        foreach (User user in users)
        {
            index++;
            if (user.UserType == UserType.Player)
            {
                break;
            }
        }

        return index;
    }

    public virtual Transform CellForIndex(int cellIndex)
    {
        int index = -1;

        // With 3 scored users, cellIndex 1 yields the second user ranked 2 (index+1), and
        // cellIndex 4 falls through to the second invitable friend, because index keeps counting
        // past the users.
        List<User> users = GetUsersToShow(this.leaderboardType);
        if (users != null)
        {
            foreach (User user in users)
            {
                index++;

                if (index == cellIndex)
                {
                    GUILeaderboardEntry entry = GetCell();
                    entry.Initialize(user, index+1, this.leaderboardType);

                    return entry.transform;
                }
            }
        }

        foreach (FacebookUser facebookUser in FacebookManager.InvitableFriends)
        {
            index++;

            if (index == cellIndex)
            {
                GUILeaderboardEntry entry = GetCell();
                entry.Initialize(facebookUser);

                return entry.transform;
            }
        }

        return null;
    }

    public void ReturnCellToPool(Transform cell)
    {
        if (cell != null)
        {
            // The cell is parked under the pool root at the origin, and its avatar is reset so a
            // reused cell never shows the previous user's picture.
            cell.parent = PoolManager.Instance.PoolObjectsRoot;
            cell.localPosition = Vector3.zero;

            GUILeaderboardEntry entry = cell.GetComponent<GUILeaderboardEntry>();
            if (entry != null)
            {
                cellsPool.Push(entry);
                entry.avatar.SetDefaultAvatar();
            }

            cell.gameObject.SetActive(false);
        }
    }

    public virtual int GetCellsCount()
    {
        int count = 0;

        List<User> users = GetUsersToShow(this.leaderboardType);
        if (users != null)
        {
            count = users.Count;
        }

        // Must match CellForIndex's ordering: users plus invitable friends, with a null user list
        // counting as zero.
        count += FacebookManager.InvitableFriends.Count;

        return count;
    }
    #endregion

    #region GUIControl impl
    public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        this.scrollView.ScrollViewDataProvider = this;
        this.scrollView.gameObject.SetActive(true);
        // The provider is set before UpdateCellsVisibility so the refresh queries this control.
        this.scrollView.UpdateCellsVisibility();

        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        System.Action onFinishActions = delegate()
        {
            this.scrollView.gameObject.SetActive(false);
            this.scrollView.contentContainer.localPosition = Vector3.zero;
            this.scrollView.Clear();
        };

        // The teardown runs immediately, not on completion, so the list is emptied and its content
        // reset to the origin before the base hide starts.
        onFinishActions();

        base.Hide(onFinished, immediately, delay, callInvokes);
    }
    #endregion

    #region cell pooling
    protected virtual GUILeaderboardEntry GetCell()
    {
        GUILeaderboardEntry entry = cellsPool.Count > 0 ? cellsPool.Pop() : Instantiate(template) as GUILeaderboardEntry;
        entry.gameObject.SetActive(true);

        entry.avatar.SetDefaultAvatar();

        // The fallback width is Screen.width less DEFAULT_OFFSET on both sides.
        float width = this.scrollView.CellsRect == null? Screen.width - GUILayouter.DEFAULT_OFFSET * 2 : this.scrollView.CellsRect.Value.size.x;
        entry.SetEntrySize(new Rect(0, 0, width, this.scrollView.CellHeight));

        return entry;
    }
    #endregion

    protected virtual List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
    {
        List<User> users = null;
        // Only Friends maps to a list; any other type yields null, which CellForIndex and
        // GetCellsCount treat as no scored users.
        switch (targetLeaderboardType)
        {
            case LeaderboardType.Friends:
            {
                users = LeaderboardManager.Instance.FriendsScores;
                break;
            }
        }

        return users;
    }
    #endregion
}
