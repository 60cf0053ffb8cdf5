/*
 * Swaps the shared materials of a node's mesh and blade renderers to match a node type; types,
 * meshMaterial and bladesMaterial are parallel lists read at the same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapNodeAnimatedChange : MonoBehaviour
{
	[SerializeField] private List<NodeTypes> types;
	[SerializeField] private List<Material> meshMaterial;
	[SerializeField] private List<Material> bladesMaterial;
	[SerializeField] private List<Renderer> meshes;
	[SerializeField] private List<Renderer> blades;

	public void UpdateMats(NodeTypes nodetype)
	{
		int mi = GetMaterialIndex(nodetype);
		foreach (Renderer r in meshes)
		{
			r.GetComponent<Renderer>().sharedMaterial = meshMaterial[mi];
		}
		foreach (Renderer r in blades)
		{
			r.GetComponent<Renderer>().sharedMaterial = bladesMaterial[mi];
		}
	}

	private int GetMaterialIndex(NodeTypes type)
	{
		for (int i = 0; i < this.types.Count; i++)
		{
			if (this.types[i] == type)
			{
				return i;
			}
		}

		// A type missing from the list falls back to index 0, the first material pair.
		return 0;
	}
}
