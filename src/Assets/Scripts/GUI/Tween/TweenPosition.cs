using UnityEngine;

public class TweenPosition : Tweener
{
	public Vector3 beginPosition;
	public Vector3 endPosition;

	public static TweenPosition SetPosition(GameObject go, Vector3 position, float duration)
	{
		TweenPosition tween = InitGO<TweenPosition>(go, duration);
		tween.beginPosition = go.transform.localPosition;
		tween.endPosition = position;
		tween.Play(true);
		return tween;
	}

	protected override void Sample(float factor)
	{
		transform.localPosition = Vector3.Lerp(beginPosition, endPosition, factor);
	}
}
