using UnityEngine;

public class GUICustomizableBar : MonoBehaviour
{
	[SerializeField]
	private Transform fill;

	private float progress;

	public float Progress
	{
		get { return progress; }
		set
		{
			progress = Mathf.Clamp01(value);
			Vector3 scale = fill.localScale;
			scale.x = progress;
			fill.localScale = scale;
		}
	}
}
