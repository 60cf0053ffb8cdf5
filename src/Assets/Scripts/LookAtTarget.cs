/*
 * Turns this object in LateUpdate, after Update movement, so its forward axis points at target.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
	public Transform target;

	private Transform cachedTransform;

	private Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = base.transform;
			}
			return cachedTransform;
		}
	}

	private void LateUpdate()
	{
		CachedTransform.LookAt(target);
	}
}
