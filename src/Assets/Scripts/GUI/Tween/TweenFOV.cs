using System;
using UnityEngine;

public class TweenFOV : Tweener
{
	public float beginFOV = 60f;
	public float endFOV = 60f;

	public event Action OnFovUpdate;

	protected override void Sample(float factor)
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null)
		{
			cam.fieldOfView = Mathf.Lerp(beginFOV, endFOV, factor);
		}
		if (OnFovUpdate != null)
		{
			OnFovUpdate();
		}
	}
}
