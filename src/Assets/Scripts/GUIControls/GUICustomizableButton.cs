using UnityEngine;

public class GUICustomizableButton : MonoBehaviour
{
	[SerializeField]
	private tk2dUIItem button;

	[SerializeField]
	private tk2dBaseSprite background;

	[SerializeField]
	private tk2dTextMesh labelTextMesh;

	public tk2dUIItem Button
	{
		get { return button; }
	}

	public tk2dTextMesh LabelTextMesh
	{
		get { return labelTextMesh; }
	}

	public Color BackgroundColor
	{
		get { return background.color; }
		set { background.color = value; }
	}
}
