using UnityEngine;

public class TweenMaterialTransparency : Tweener
{
	public float beginAlpha;
	public float endAlpha = 1f;

	protected override void Sample(float factor)
	{
		float alpha = Mathf.Lerp(beginAlpha, endAlpha, factor);
		foreach (Renderer rend in GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in rend.materials)
			{
				Color color = material.color;
				color.a = alpha;
				material.color = color;
			}
		}
	}
}
