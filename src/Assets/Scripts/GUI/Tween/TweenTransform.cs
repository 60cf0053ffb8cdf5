using UnityEngine;

public class TweenTransform : Tweener
{
	public Transform beginTransform;
	public Transform endTransform;

	protected override void Sample(float factor)
	{
		if (beginTransform == null || endTransform == null)
		{
			return;
		}
		transform.position = Vector3.Lerp(beginTransform.position, endTransform.position, factor);
		transform.rotation = Quaternion.Slerp(beginTransform.rotation, endTransform.rotation, factor);
		transform.localScale = Vector3.Lerp(beginTransform.localScale, endTransform.localScale, factor);
	}
}
