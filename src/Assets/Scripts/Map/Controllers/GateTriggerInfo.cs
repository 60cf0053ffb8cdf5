using UnityEngine;

/// <summary>
/// Marks a gate on the map together with the zone it opens.
/// </summary>
public class GateTriggerInfo : MonoBehaviour
{
	/// <summary>
	/// Zone number passed to the map keys GUI when the camera passes this gate.
	/// </summary>
	[SerializeField] private int currentZone;

	private Transform cachedTransform;

	public int CurrentZone
	{
		get
		{
			return currentZone;
		}
	}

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
