/*
 * Base for level pieces: holds the component type, caches the transform and rigidbody lookups, and
 * offers virtual scale, position, bounds and view hooks for subclasses.
 */
using UnityEngine;

public class LevelComponent : MonoBehaviour
{
	[SerializeField] protected LevelComponentType componentType;
	
	protected float _scale = 1.0f;

	private Transform cachedTransform;
	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	private Rigidbody cachedRigidbody;
	public Rigidbody CachedRigidbody
	{
		get
		{
			if (cachedRigidbody == null)
			{
				cachedRigidbody = GetComponent<Rigidbody>();
				if (cachedRigidbody != null)
				{
					// Defaults are applied on the first successful fetch only; with no rigidbody
					// the lookup repeats on every read.
					cachedRigidbody.SetDefaultSettings();
				}
			}
			return cachedRigidbody;
		}
	}

	public virtual LevelComponentType ComponentType
	{
		get
		{
			return componentType;
		}
		set
		{
			componentType = value;
		}
	}
	
	public virtual void SetScale(float scale)
	{
		_scale = scale;
	}
	
	public virtual void SetPosition(Vector3 relativePosition, Vector3 chunkPosition, float positionScale)
	{
		// Only z is scaled before the chunk position is added; relative (1, 0, 10), scale 0.5 and
		// chunk (0, 0, 100) give (1, 0, 105).
		CachedTransform.position = new Vector3(relativePosition.x, relativePosition.y, relativePosition.z*positionScale) + chunkPosition;
	}
	
	private static Bounds zeroBounds = new Bounds();
	
	public virtual Bounds Bounds()
	{
		return zeroBounds;
	}

	public virtual void UpdateView()
	{
	}

	public virtual void UpdateView(DecorLocationType locationType)
	{
	}
}
