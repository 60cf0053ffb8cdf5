/*
 * Supplies leaderboard neighbour rows to a scroll view. It registers itself as the view's data
 * provider, and each count or cell request reads the neighbour list for CurrentNode again from the
 * leaderboard manager. Row views are recycled through a static stack shared by all instances. Show
 * sizes the visible area and sets the header before handing off to the base control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GUINeighboursControl : GUIControl, IScrollViewData
{
    private const int MAX_ENTRIES_TO_SHOW = 6;
    private const string LEVEL_NUMBER_KEY = "gui.navigationbar.title.levelnumber";

    [SerializeField]
    private GUIScrollViewWithGrid scrollView;
    [SerializeField]
    private GUILeaderboardEntry template;
    [SerializeField]
    private GUIScrollViewConterSetter contentSetter;
    [SerializeField]
    private tk2dTextMesh headerText;

    private static Stack<GUILeaderboardEntry> cellsPool = new Stack<GUILeaderboardEntry>();

    public int CurrentNode
    {
        get;
        set;
    }

    private void Awake()
    {
        // Defaults to node 1 until SetNodeConfig is called. Set the node before Show, which reads
        // it for the count and the header.
        CurrentNode = 1;

        scrollView.ScrollViewDataProvider = this;
    }

    public int GetLockedCellIndex()
    {
        return -1;
    }

    /// <summary>
    /// Walks the list to cellIndex and fills a row with rank index+1, so index 0 is rank 1. A
    /// missing list or an index out of range returns null.
    /// </summary>
    public Transform CellForIndex(int cellIndex)
    {
        int i = -1;
        List<User> users = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetNeighbours(CurrentNode, true);
        
        if(users != null)
        {
            foreach (User user in users)
            {
                i++;

                if (i == cellIndex)
                {
                    GUILeaderboardEntry entry = GetCell();
                    entry.Initialize(user, i + 1, LeaderboardType.TopScore);

                    return entry.transform;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Parks the row, inactive, under the pool root and pools it only if it carries a
    /// GUILeaderboardEntry.
    /// </summary>
    public void ReturnCellToPool(Transform cell)
    {
        if (cell != null)
        {
            cell.parent = PoolManager.Instance.PoolObjectsRoot;
            cell.localPosition = Vector3.zero;

            cell.gameObject.SetActive(false);

            GUILeaderboardEntry entry = cell.GetComponent<GUILeaderboardEntry>();

            if (entry != null)
            {
                cellsPool.Push(entry);
            }
        }
    }

    public int GetCellsCount()
    {
        List<User> users = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetNeighbours(CurrentNode, true);

        return users == null ? 0 : users.Count;
    }

    public override void Show(Action<GUIControl> onFinished, bool immediately = false, float delay = 0.0f, bool callInvokes = true)
    {
        scrollView.gameObject.SetActive(true);

        scrollView.ResetData(true);

        int totalEntries = GetCellsCount();

        // Visible rows are capped at 6, and the background button is on only when the entries
        // overflow. For example, 9 entries show 6 of 9 with the button on, while 4 entries show 4
        // with it off.
        contentSetter.ShowEntries = totalEntries > MAX_ENTRIES_TO_SHOW ? MAX_ENTRIES_TO_SHOW : totalEntries;
        contentSetter.TotalEntries = totalEntries;
        scrollView.BackgroundBtnEnabled = totalEntries > MAX_ENTRIES_TO_SHOW;
        
        headerText.text = LocalisationManager.Instance.GetTextByKey(LEVEL_NUMBER_KEY) + " " + CurrentNode;

        contentSetter.ResizeScrollView();
        
        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(Action<GUIControl> onFinished, bool immediately = false, float delay = 0.0f, bool callInvokes = true)
    {
        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    public void SetNodeConfig(int node)
    {
        CurrentNode = node;
    }

    /// <summary>
    /// Reuses a pooled row or clones the template, then sizes it to the width of the view's cell
    /// rect. With no rect, the width is the screen width minus the default offset on each side.
    /// </summary>
    private GUILeaderboardEntry GetCell()
    {
        GUILeaderboardEntry entry = cellsPool.Count > 0 ? cellsPool.Pop() : (GUILeaderboardEntry)Instantiate(template);

        entry.gameObject.SetActive(true);

        float width = scrollView.CellsRect == null ? (ScreenDimentions.Width - GUILayouter.DEFAULT_OFFSET * 2.0f) : scrollView.CellsRect.Value.size.x;

        entry.SetEntrySize(new Rect(0f, 0f, width, scrollView.CellHeight));

        return entry;
    }
}
