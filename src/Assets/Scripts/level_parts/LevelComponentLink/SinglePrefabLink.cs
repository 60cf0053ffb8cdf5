/*
 * Marker that clones one fixed prefab from the pool as its own child at local zero with no
 * rotation, measures its bounds from that prefab, and previews it in the editor at the marker's
 * position.
 */
using UnityEngine;

public class SinglePrefabLink : PrefabLink
{
	public GameObject prefab;
	
	public override GameObject Spawn()
	{
		Transform levelComponentTransform = ObjectPoolHelper.Clone(prefab).transform;
		
		levelComponentTransform.parent = CachedTransform;
		levelComponentTransform.localPosition = Vector3.zero;
		levelComponentTransform.localRotation = Quaternion.identity;
		
		return levelComponentTransform.gameObject;
	}

	public override Bounds Bounds()
	{
		return BoundsDataManager.MeshRenderBounds(prefab);
	}

	protected override void OnDrawGizmos()
	{
		if (prefab != null)
		{
			prefab.Render(transform.position);
		}
	}
}
