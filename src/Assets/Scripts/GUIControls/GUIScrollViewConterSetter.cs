using UnityEngine;

public class GUIScrollViewConterSetter : MonoBehaviour
{
	[SerializeField]
	private GUIScrollViewWithGrid scrollViewWithGrid;

	[SerializeField]
	private GUILayoutCell panelCell;

	[SerializeField]
	private GUILayouter layouter;

	[SerializeField]
	private float panelUnusedSpace;

	public int ShowEntries { get; set; }

	public int TotalEntries { get; set; }

	public float PanelUnusedSpace
	{
		get { return panelUnusedSpace; }
	}

	public GUIScrollViewWithGrid ScrollViewWithGrid
	{
		get { return scrollViewWithGrid; }
	}

	public void ResizeScrollView()
	{
		float height = Mathf.Min(ShowEntries, TotalEntries) * scrollViewWithGrid.CellHeight;
		scrollViewWithGrid.OccupiedScreenHeight = height;
		if (panelCell != null)
		{
			panelCell.SizeValue = height / (tk2dSystem.IsRetina ? 2f : 1f) + panelUnusedSpace;
		}
		if (layouter != null)
		{
			layouter.UpdateLayout();
		}
	}
}
