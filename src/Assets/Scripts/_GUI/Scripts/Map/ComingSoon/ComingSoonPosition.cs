using UnityEngine;

/// <summary>
/// Defines various positions for current zone coming soon object at the map
/// </summary>
public class ComingSoonPosition : MonoBehaviour 
{
	private Transform cachedTransform;
	public Transform CachedTransform
	{
		get
		{
			// Looks up the transform once and reuses it on later reads.
			if (cachedTransform == null)
			{
				cachedTransform = this.transform;
			}
			return cachedTransform;
		}
	}
}
