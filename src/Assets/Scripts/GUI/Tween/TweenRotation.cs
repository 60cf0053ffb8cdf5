using UnityEngine;

public class TweenRotation : Tweener
{
	public Vector3 beginRotation;
	public Vector3 endRotation;

	protected override void Sample(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(beginRotation, endRotation, factor));
	}
}
