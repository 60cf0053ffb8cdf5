using UnityEngine;

public class PoolableObjectInfo : MonoBehaviour
{
	private const float DISTANCE_BEHIND_ACTOR = 50f;

	public bool checkZ = true;
	public bool isDecorChunk;

	private void Update()
	{
		if (checkZ)
		{
			Actor actor = SingletonMonoBehaviour<Actor>.InstanceIfExist;
			if (actor != null && transform.position.z + DISTANCE_BEHIND_ACTOR < actor.transform.position.z)
			{
				ReturnToPool();
			}
		}
	}

	public void ReturnToPool()
	{
		ObjectPoolHelper.ReturnToPool(gameObject);
	}
}
