using UnityEngine;

public class GUICustomizablePanel : MonoBehaviour, ILayoutCellHandler
{
	[SerializeField]
	private tk2dBaseSprite topPanel;

	[SerializeField]
	private tk2dBaseSprite middlePanel;

	[SerializeField]
	private tk2dBaseSprite bottomPanel;

	[SerializeField]
	private float width;

	public Color TopPanelColor { get; set; }

	public Color MiddlePanelColor { get; set; }

	public Color BottomPanelColor { get; set; }

	public float Width
	{
		get { return width; }
	}

	public void RepositionForCell(LayoutCellInfo info)
	{
		width = info.cellRect.width;
	}

	public void UpdatePanel()
	{
		topPanel.color = TopPanelColor;
		middlePanel.color = MiddlePanelColor;
		bottomPanel.color = BottomPanelColor;
	}
}
