#define ALL_IN_ONE
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Feeds the achievement list into the scroll view. Cells are reused through a pool instead of
/// being rebuilt each time.
/// </summary>
public class GUIAchievementControlNew : GUIControl, IScrollViewData
{
	/// <summary>
	/// The scroll view.
	/// </summary>
	[SerializeField]
	private GUIScrollViewWithGrid scrollView;

	/// <summary>
	/// The template.
	/// </summary>
	[SerializeField]
	private GUIAchievementEntryNew template;

	/// <summary>
	/// The content setter.
	/// </summary>
	[SerializeField]
	private GUIScrollViewConterSetter contentSetter;

	/// <summary>
	/// The max entries to show.
	/// </summary>
	[SerializeField]
	private int maxEntriesToShow;

	/// <summary>
	/// The parent panel.
	/// </summary>
	[SerializeField]
	private GUICustomizablePanel parentPanel;

	/// <summary>
	/// The root.
	/// </summary>
	[SerializeField]
	private GUILayouter root;

	/// <summary>
	/// The pool of the achievement cells.
	/// </summary>
	private static Stack<GUIAchievementEntryNew> cellsPool = new Stack<GUIAchievementEntryNew>();

	/// <summary>
	/// The index of the current node.
	/// </summary>
	private int currentNode;

	/// <summary>
	/// The size of the cell in UI.
	/// </summary>
	private Rect? entrySize = null;

	/// <summary>
	/// The size is cached only once the scroll view reports its cells rect. Until then a fallback
	/// sized from the parent panel width is returned uncached, so later calls pick up the real
	/// width.
	/// </summary>
	private Rect? EntrySize
	{
		get
		{
			if (!entrySize.HasValue)
			{
				if (!scrollView.CellsRect.HasValue)
				{
					return new Rect(0, 0, parentPanel.Width, scrollView.CellHeight);
				}
				else
				{
					entrySize = new Rect(0, 0, scrollView.CellsRect.Value.size.x, scrollView.CellHeight);
				}
			}
			return entrySize;
		}
	}

	#region Unity handlers
	/// <summary>
	/// Initialization.
	/// </summary>
	void Awake()
	{
		// The provider is registered in Awake so it is already set when Show calls ResetData.
		scrollView.ScrollViewDataProvider = this;
	}
	#endregion

	#region IScrollViewData implementation
	public int GetLockedCellIndex()
	{
		// -1 means no cell is locked.
		return -1;
	}

	/// <summary>
	/// Gets the cell for the index.
	/// </summary>
	/// <returns>The cell for index.</returns>
	/// <param name="cellIndex">Cell index.</param>
	public Transform CellForIndex(int cellIndex)
	{
		Achievement[] achievements = MissionManager.Instance.achievements;

		// A null array or an index past the end gives a null cell instead of throwing.
		if (achievements != null && cellIndex < achievements.Length)
		{
			Achievement achievement = achievements[cellIndex];
			GUIAchievementEntryNew leaderboardCell = GetCell();
			string key = LocalisationManager.Instance.GetTextByKey(achievement.Description);
			// Only the first target value fills "%tag_target%"; any further target values are
			// ignored.
			string title = key.Replace("%tag_target%", StringExtension.FloatToString(achievement.AttachedMission.TargetValues[0]));
			leaderboardCell.Initialize(achievement.AttachedMission.DescriptionKey, title, achievement.Reward, achievement.CurrencyType, achievement.IsCompleted);
			return leaderboardCell.transform;
		}

		return null;
	}

	/// <summary>
	/// Returns the cell to pool.
	/// </summary>
	/// <param name="cell">Cell.</param>
	public void ReturnCellToPool(Transform cell)
	{
		if (cell != null)
		{
			// A returned cell is parked under the pool root and deactivated. It is pushed for
			// reuse only if it carries a GUIAchievementEntryNew.
			cell.parent = PoolManager.Instance.PoolObjectsRoot;
			cell.localPosition = Vector3.zero;
			cell.gameObject.SetActive(false);
			GUIAchievementEntryNew leaderboardEntry = cell.GetComponent<GUIAchievementEntryNew>();

			if (leaderboardEntry != null)
			{
				// The pool is static, so it is shared by every instance and outlives a single
				// show.
				cellsPool.Push(leaderboardEntry);
			}
		}
	}

	/// <summary>
	/// Gets the cells count.
	/// </summary>
	/// <returns>The cells count.</returns>
	public int GetCellsCount()
	{
		// Achievements.
		return MissionManager.Instance.achievements.Length;
	}
	#endregion

	#region Public API
	/// <summary>
	/// Shows the control.
	/// </summary>
	/// <param name="immediately">If set to <c>true</c> [immediately].</param>
	public override void Show(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1, bool callInvokes = true)
	{
		root.Initialize();

		int totalEntries = MissionManager.Instance.achievements.Length;
		// The visible count is capped at maxEntriesToShow. With max 5, 3 achievements show 3 and
		// 12 show 5, which also enables the background button.
		contentSetter.ShowEntries = totalEntries < maxEntriesToShow ? totalEntries : maxEntriesToShow;
		contentSetter.TotalEntries = totalEntries;
		scrollView.BackgroundBtnEnabled = totalEntries > maxEntriesToShow;
		contentSetter.ResizeScrollView();

		// Sizing is finished before ResetData rebuilds the cells.
		scrollView.gameObject.SetActive(true);
		scrollView.ResetData(true);

		base.Show(onFinished, immediately, delay, callInvokes);
	}

	/// <summary>
	/// Hides the control.
	/// </summary>
	/// <param name="immediately">If set to <c>true</c> [immediately].</param>
	public override void Hide(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1, bool callInvokes = true)
	{
		base.Hide(onFinished, immediately, delay, callInvokes);
	}
	#endregion

	/// <summary>
	/// Gets the cell.
	/// </summary>
	/// <returns>The cell.</returns>
	private GUIAchievementEntryNew GetCell()
	{
		GUIAchievementEntryNew leaderboardEntry = cellsPool.Count > 0 ? cellsPool.Pop() : UnityEngine.Object.Instantiate<GUIAchievementEntryNew>(template);
		leaderboardEntry.gameObject.SetActive(true);
		leaderboardEntry.SetSize(EntrySize);
		leaderboardEntry.transform.localScale = Vector3.one;

		return leaderboardEntry;
	}
}
