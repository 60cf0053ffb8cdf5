/*
 * Feeds a grid scroll view with one pooled MapChallengeRecordInfo cell per entry in
 * ChallengeManager.Instance.challenges. Awake registers the control as the view's data provider.
 * The view then asks GetCellsCount for the total, CellForIndex to build each visible cell and
 * ReturnCellToPool to recycle it. Show sizes the visible window before the base show runs, and
 * GetCell reuses pooled cells before it clones the template.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIInboxChallengesControl : GUIControl, IScrollViewData
{
    /// <summary>
    /// Cap on ShowEntries; above it the scroll view's background button is also enabled.
    /// </summary>
    private const int MAX_ENTRIES_TO_SHOW = 6;

    #region variables
    /// <summary>
    /// Static, so every instance of this control takes cells from, and returns them to, one shared
    /// stack of deactivated cells.
    /// </summary>
    private static Stack<MapChallengeRecordInfo> cellsPool = new Stack<MapChallengeRecordInfo>();

    [SerializeField] private GUIScrollViewWithGrid scrollView;
    [SerializeField] private MapChallengeRecordInfo template;
    [SerializeField] private GUIScrollViewConterSetter scrollContentSetter;
    [SerializeField] private GameObject entryTemplate;
    #endregion

    #region methods
    void Awake()
    {
        scrollView.ScrollViewDataProvider = this;
    }

    public int GetLockedCellIndex()
    {
        return -1;
    }

    public Transform CellForIndex(int cellIndex)
    {
        // Walks the challenge list counting positions: cellIndex 2 builds a cell from
        // challenges[2], and an index past the end returns null.
        int index = -1;

        for (int i = 0; i < ChallengeManager.Instance.challenges.Count; i++)
        {
            index++;

            if (index == cellIndex)
            {
                var entry = GetCell();

                entry.CreateChallenge(ChallengeManager.Instance.challenges[i]);
                entry.Layouter.OccupiedPixels = entry.EntrySize;

                return entry.transform;
            }
        }

        return null;
    }

    public void ReturnCellToPool(Transform cell)
    {
        if (cell != null)
        {
            cell.parent = PoolManager.Instance.PoolObjectsRoot;
            cell.localPosition = Vector3.zero;
            cell.gameObject.SetActive(false);

            // Cells without a MapChallengeRecordInfo are not pooled; the only such cell handled is
            // entryTemplate's own transform, which is just kept inactive.
            MapChallengeRecordInfo entry = cell.GetComponent<MapChallengeRecordInfo>();

            if (entry != null)
            {
                cellsPool.Push(entry);
            }
            else if (entryTemplate.transform == cell)
            {
                entryTemplate.SetActive(false);
            }
        }
    }

    public int GetCellsCount()
    {
        return ChallengeManager.Instance.challenges.Count;
    }

    #region GUIControl impl
    public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        scrollView.gameObject.SetActive(true);
        scrollView.ResetData(false);
        scrollView.IsDisableLeaderboardUpdate = true;
        // ShowEntries is min(count, 6): 4 challenges give 4, and 9 give 6 with TotalEntries 9 and
        // the background button enabled, since that happens only above 6.
        scrollContentSetter.ShowEntries = ChallengeManager.Instance.challenges.Count < MAX_ENTRIES_TO_SHOW?ChallengeManager.Instance.challenges.Count:MAX_ENTRIES_TO_SHOW;
        scrollContentSetter.TotalEntries = ChallengeManager.Instance.challenges.Count;
        scrollView.BackgroundBtnEnabled = ChallengeManager.Instance.challenges.Count > MAX_ENTRIES_TO_SHOW;
        scrollContentSetter.ResizeScrollView();

        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        base.Hide(onFinished, immediately, delay, callInvokes);
    }
    #endregion

    #region cell pooling
    private MapChallengeRecordInfo GetCell()
    {
        MapChallengeRecordInfo entry = cellsPool.Count > 0 ? cellsPool.Pop() : Instantiate(template) as MapChallengeRecordInfo;
        entry.gameObject.SetActive(true);
        // When the view has no CellsRect, the width falls back to the screen width minus
        // DEFAULT_OFFSET on each side; the height is the view's CellHeight.
        float width = scrollView.CellsRect == null? ScreenDimentions.Width - GUILayouter.DEFAULT_OFFSET * 2 : scrollView.CellsRect.Value.size.x;
        entry.SetEntrySize(new Rect(0, 0, width, scrollView.CellHeight));

        return entry;
    }
    #endregion
    #endregion
}
