/*
 * Splits this object's children into chunk objects along z, cutting at the delimiter points drawn
 * as blue gizmo spheres. For each pair of neighbouring delimiters, Split creates a root object
 * named after target at their midpoint, with a Chunk sized by their z difference. It copies into
 * that object every NestedPrefab child lying strictly between the two, keeping world position,
 * rotation and scale.
 */
using UnityEngine;

public class GameObjectSplitter : MonoBehaviour
{
	public GameObject target;

	public Vector3[] delimeters;

	[Button]
	public string Btn = "Split";

	private void Reset()
	{
		target = base.gameObject;
	}

	private void Split()
	{
		int num = delimeters.Length;
		// n delimiters give n − 1 chunks: z 0, 50 and 120 give sizes 50 and 70, centred at z 25
		// and 85.
		for (int i = 0; i < num - 1; i++)
		{
			GameObject gameObject = new GameObject(target.name + "_" + i);
			gameObject.transform.position = (delimeters[i] + delimeters[i + 1]) * 0.5f;
			Chunk chunk = gameObject.AddComponent<Chunk>();
			chunk.ChunkSize = delimeters[i + 1].z - delimeters[i].z;
			NestedPrefab[] componentsInChildren = GetComponentsInChildren<NestedPrefab>();
			foreach (NestedPrefab nestedPrefab in componentsInChildren)
			{
				if (nestedPrefab.transform.position.z > delimeters[i].z && nestedPrefab.transform.position.z < delimeters[i + 1].z)
				{
					GameObject gameObject2 = Object.Instantiate(nestedPrefab.gameObject);
					gameObject2.gameObject.name = nestedPrefab.gameObject.name;
					gameObject2.transform.position = nestedPrefab.transform.position;
					gameObject2.transform.localScale = nestedPrefab.transform.localScale;
					gameObject2.transform.rotation = nestedPrefab.transform.rotation;
					gameObject2.transform.parent = gameObject.transform;
				}
			}
		}
	}

	private void OnDrawGizmos()
	{
		Vector3[] array = delimeters;
		foreach (Vector3 position in array)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(position, 1f);
		}
	}
}
