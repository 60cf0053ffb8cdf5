/*
 * Shows a vertical list of fixed-height rows inside a tk2d scroll view, creating only the rows
 * near the visible window and handing the rest back to a pool owned by the IScrollViewData
 * provider. Fixed cells found under the content container take the first rows, and data cells
 * follow them. One optional locked cell is pinned to the top or bottom edge when it would
 * otherwise scroll out of view. ResetData rebuilds everything when the provider, the layout cell
 * or the scoreboard changes. Every content move calls ContentPositionChanged, which recycles rows,
 * updates the GUIScrollbar and places the locked cell.
 */
using System;
using System.Collections.Generic;
using TinyTeam.Debuger;
using UnityEngine;

public class GUIScrollViewWithGrid : tk2dUIScrollView, ILayoutCellHandler
{
	[SerializeField]
	private int cellHeight;

	[SerializeField]
	private Transform lockedCell;

	[SerializeField]
	private float occupiedScreenHeight;

	[SerializeField]
	private GUIScrollbar scrollbar;

	/// <summary>
	/// Visible rows keyed by data index; fixed cells get negative keys (row minus fixed-cell
	/// count), and the locked cell is stored here too, so the visibility pass skips it and Clear
	/// returns it to the pool.
	/// </summary>
	private Dictionary<int, Transform> activeCells = new Dictionary<int, Transform>();

	private Rect? cellsRect;

	private IScrollViewData scrollViewDataProvider;

	/// <summary>
	/// -1 means there is no locked cell; otherwise this is the provider's data index, not a row
	/// number.
	/// </summary>
	private int lockedCellIndex = -1;

	private Vector3 lockedCellGridPosition;

	private List<IFixedCell> fixedCells;

	public List<IFixedCell> ActiveFixedCells => FixedCells.FindAll((IFixedCell f) => f.IsCellActive);

	public IScrollViewData ScrollViewDataProvider
	{
		get
		{
			return scrollViewDataProvider;
		}
		set
		{
			scrollViewDataProvider = value;
			// Refreshes at once, but the reset inside only runs while the object is active in the
			// hierarchy.
			Handler_LeaderboardManager_OnScoreBoardChanged();
		}
	}

	public bool IsDisableLeaderboardUpdate
	{
		set
		{
			// Only true has an effect; the next OnEnable subscribes again.
			if (value)
			{
				LeaderboardManager.OnScoreBoardChanged -= Handler_LeaderboardManager_OnScoreBoardChanged;
			}
		}
	}

	public GUIScrollbar Scrollbar => scrollbar;

	public int CellHeight => cellHeight;

	public Rect? CellsRect => cellsRect;

	public float OccupiedScreenHeight
	{
		get
		{
			return occupiedScreenHeight;
		}
		set
		{
			occupiedScreenHeight = value;
		}
	}

	private List<IFixedCell> FixedCells
	{
		get
		{
			if (fixedCells == null)
			{
				// Collected once on first access with the default overload, which skips components
				// on inactive objects, and never refreshed afterwards.
				fixedCells = new List<IFixedCell>(contentContainer.gameObject.GetComponentsInChildren<IFixedCell>());
			}
			return fixedCells;
		}
	}

	public void RepositionForCell(LayoutCellInfo info)
	{
		// The scrollbar uses only the width of this rect; its height is one row.
		cellsRect = new Rect(0f, 0f, info.cellRect.width, cellHeight);
		ResetData(withContentLenght: false);
	}

	protected override void OnEnable()
	{
		OnContentPositionChange += ContentPositionChanged;
		LeaderboardManager.OnScoreBoardChanged += Handler_LeaderboardManager_OnScoreBoardChanged;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		OnContentPositionChange -= ContentPositionChanged;
		LeaderboardManager.OnScoreBoardChanged -= Handler_LeaderboardManager_OnScoreBoardChanged;
		base.OnDisable();
	}

	private void Awake()
	{
		if (tk2dSystem.IsRetina)
		{
			// Serialized sizes are doubled here, so all later math is in retina pixels.
			cellHeight *= 2;
			occupiedScreenHeight *= 2f;
		}
	}

	private void Start()
	{
		if (scrollbar == null)
		{
			CustomDebug.LogWarning("Not found scrollbar for scrollview");
		}
		ContentPositionChanged();
	}

	public void FocusOnLockedCell()
	{
		contentContainer.localPosition = Vector3.zero;
	}

	public void UpdateContentLength()
	{
		int num = scrollViewDataProvider.GetCellsCount();
		num += ActiveFixedCells.Count;
		// Example: 10 data rows plus 1 fixed row at height 100 with 600 visible gives 500
		// scrollable units; a list shorter than the screen gives 0.
		contentLength = Mathf.Max(0f, cellHeight * num - occupiedScreenHeight);
	}

	public void UpdateCellsVisibility()
	{
		// Keeps rows from one above the visible top through the visible row count plus two; with
		// height 100, scroll 350 and 600 visible, rows 2 to 10 stay live.
		int num = Mathf.FloorToInt(contentContainer.localPosition.y / (float)cellHeight) - 1;
		int num2 = Mathf.FloorToInt(occupiedScreenHeight / (float)cellHeight) + 2;
		int totalCount = scrollViewDataProvider.GetCellsCount();
		int num3 = ActiveFixedCells.Count;
		totalCount += num3;
		for (int i = 0; i < totalCount; i++)
		{
			// Rows below the fixed-cell count produce negative keys, so fixed-cell keys and
			// data-cell keys never collide.
			int key = i - num3;
			if (lockedCellIndex >= 0 && key == lockedCellIndex)
			{
				continue;
			}
			if (i < num || i > num + num2)
			{
				// A fixed cell is hidden only once the window has moved past row 1; otherwise an
				// out-of-window data cell goes back to the pool.
				if (i >= 0 && i < ActiveFixedCells.Count && num > 0)
				{
					ActiveFixedCells[i].IsCellGameObjectActive = false;
				}
				else if (activeCells.ContainsKey(key))
				{
					scrollViewDataProvider.ReturnCellToPool(activeCells[key]);
				}
				activeCells.Remove(key);
			}
			else if (!activeCells.ContainsKey(key))
			{
				Transform transform;
				if (i >= 0 && i < ActiveFixedCells.Count)
				{
					IFixedCell fixedCell = ActiveFixedCells[i];
					transform = fixedCell.CachedTransform;
					fixedCell.IsCellGameObjectActive = true;
					if (cellsRect.HasValue && fixedCell.FixedCellLayouter != null)
					{
						fixedCell.FixedCellLayouter.OccupiedPixels = cellsRect;
					}
				}
				else
				{
					transform = scrollViewDataProvider.CellForIndex(key);
				}
				// After a reparent, every tk2dUIItem under the cell, including inactive ones, is
				// told to update its parent; cells already under the container skip this.
				if (transform.parent != contentContainer)
				{
					transform.parent = contentContainer;
					UpdateParentForUIItemCell(transform);
				}
				// Row i sits i rows below the container origin, and the container itself moves as
				// the user scrolls.
				transform.localPosition = new Vector3(0f, -cellHeight * i, 0f);
				transform.localScale = Vector3.one;
				activeCells.Add(key, transform);
			}
		}
	}

	public void UpdateScrollbar(float offset, bool reset)
	{
		if (scrollbar != null)
		{
			scrollbar.UpdatePositionAndSize(offset, reset);
		}
	}

	public void Clear()
	{
		lockedCell = null;
		lockedCellIndex = -1;
		foreach (KeyValuePair<int, Transform> activeCell in activeCells)
		{
			// Fixed cells stay under the content container and are never pooled.
			if (FixedCells.FindAll((IFixedCell c) => c.CachedTransform == activeCell.Value).Count == 0)
			{
				scrollViewDataProvider.ReturnCellToPool(activeCell.Value);
			}
		}
		activeCells.Clear();
	}

	public void ResetData(bool withContentLenght)
	{
		if (scrollViewDataProvider != null)
		{
			// Clear must run first: it empties activeCells, so SetUpLockedCell can Add without a
			// duplicate key.
			Clear();
			if (withContentLenght)
			{
				UpdateContentLength();
			}
			if (scrollbar != null)
			{
				scrollbar.SetScrollRect(new Rect(0f, CellHeight, cellsRect.GetValueOrDefault().width, OccupiedScreenHeight), contentLength);
			}
			SetUpLockedCell();
			FocusOnLockedCell();
			// Passing reset true rebuilds the rows and the scrollbar without making the scrollbar
			// show.
			ContentPositionChanged(reset: true);
		}
	}

	private void Handler_LeaderboardManager_OnScoreBoardChanged()
	{
		foreach (IFixedCell fixedCell in FixedCells)
		{
			// Matches each fixed cell's GameObject to its active flag before the reset reads
			// ActiveFixedCells again.
			fixedCell.IsCellGameObjectActive = fixedCell.IsCellActive;
		}
		if (base.gameObject.activeInHierarchy)
		{
			ResetData(withContentLenght: true);
		}
	}

	private void SetUpLockedCell()
	{
		lockedCellIndex = scrollViewDataProvider.GetLockedCellIndex();
		if (lockedCellIndex >= 0)
		{
			lockedCell = scrollViewDataProvider.CellForIndex(lockedCellIndex);
			lockedCell.parent = contentContainer;
			lockedCell.localScale = Vector3.one;
			int count = ActiveFixedCells.Count;
			// The grid row counts the fixed cells above it: index 7 with one fixed cell at height
			// 100 gives y -800.
			lockedCellGridPosition = new Vector3(0f, -cellHeight * (lockedCellIndex + count), 0f);
			activeCells.Add(lockedCellIndex, lockedCell);
		}
	}

	private void UpdateParentForUIItemCell(Transform cell)
	{
		List<tk2dUIItem> list = new List<tk2dUIItem>();
		cell.GetComponentsInChildren(includeInactive: true, list);
		foreach (tk2dUIItem item in list)
		{
			item.UpdateParent();
		}
	}

	private void ContentPositionChanged()
	{
		ContentPositionChanged(reset: false);
	}

	private void ContentPositionChanged(bool reset)
	{
		UpdateCellsVisibility();
		// The threshold is float.Epsilon, so the scrollbar is updated only when there is something
		// to scroll, which also keeps its range from being zero.
		if (contentLength > 1.401298E-45f)
		{
			UpdateScrollbar(contentContainer.localPosition.y, reset);
		}
		if (lockedCell != null)
		{
			float num = contentContainer.localPosition.y;
			// This is the locked cell's offset from the visible top; a positive value means it has
			// scrolled above the window.
			float num2 = num + lockedCellGridPosition.y;
			float num3 = lockedCellGridPosition.y;
			if (num2 > 0f)
			{
				num3 = 0f - num;
			}
			else if (num2 < 0f - occupiedScreenHeight + (float)cellHeight)
			{
				// Pins the cell to the last visible row; with height 100, 600 visible and grid y
				// -800, scroll 0 gives -500, scroll 400 keeps -800, and scroll 900 pins it at the
				// top with -900. A z of -15 draws it in front of the rows.
				num3 = 0f - occupiedScreenHeight + (float)cellHeight - num;
			}
			lockedCell.localPosition = new Vector3(lockedCellGridPosition.x, num3, -15f);
		}
	}
}
