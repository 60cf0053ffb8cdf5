using UnityEngine;

public class TweenScale : Tweener
{
	public Vector3 beginScale = Vector3.one;
	public Vector3 endScale = Vector3.one;

	public static TweenScale SetScale(GameObject go, Vector3 scale, float duration)
	{
		TweenScale tween = InitGO<TweenScale>(go, duration);
		tween.beginScale = go.transform.localScale;
		tween.endScale = scale;
		tween.Play(true);
		return tween;
	}

	protected override void Sample(float factor)
	{
		transform.localScale = Vector3.Lerp(beginScale, endScale, factor);
	}
}
