using UnityEngine;

public class MayhemProgressBar : GUICustomizableBar
{
	[SerializeField]
	private tk2dBaseSprite fillSprite;

	public void SetColor(Color color)
	{
		fillSprite.color = color;
	}
}
