using UnityEngine;

public class TweenColor : Tweener
{
	public Color beginColor = Color.white;
	public Color endColor = Color.white;

	public Color CurrentColor
	{
		get
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite != null)
			{
				return sprite.color;
			}
			tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
			if (textMesh != null)
			{
				return textMesh.color;
			}
			Renderer rend = GetComponent<Renderer>();
			return rend != null ? rend.material.color : endColor;
		}
		set
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
			Renderer rend = GetComponent<Renderer>();
			if (sprite != null)
			{
				sprite.color = value;
			}
			else if (textMesh != null)
			{
				textMesh.color = value;
			}
			else if (rend != null)
			{
				rend.material.color = value;
			}
		}
	}

	public static TweenColor SetColor(GameObject go, Color color, float duration)
	{
		TweenColor tween = InitGO<TweenColor>(go, duration);
		tween.beginColor = tween.CurrentColor;
		tween.endColor = color;
		tween.Play(true);
		return tween;
	}

	protected override void Sample(float factor)
	{
		CurrentColor = Color.Lerp(beginColor, endColor, factor);
	}
}
