// Stand-in for UnityEngine.Mesh: keeps the vertex data that scripts set and read back; bounds come from RecalculateBounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Vector2[] uv3 = new Vector2[0];
		public Vector2[] uv4 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public int vertexCount { get { return vertices.Length; } }

		public void SetUVs(int channel, List<Vector2> uvs)
		{
			Vector2[] a = uvs.ToArray();
			if (channel == 0) uv = a; else if (channel == 1) uv2 = a; else if (channel == 2) uv3 = a; else uv4 = a;
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}

		public void MarkDynamic() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// As in Unity, reading mesh gives this filter its own copy of the shared mesh.
		bool ownMesh;
		public Mesh mesh
		{
			get
			{
				if (!ownMesh && sharedMesh != null)
				{
					Mesh m = sharedMesh;
					sharedMesh = new Mesh { name = m.name + " Instance", vertices = (Vector3[])m.vertices.Clone(), normals = (Vector3[])m.normals.Clone(),
						uv = (Vector2[])m.uv.Clone(), uv2 = (Vector2[])m.uv2.Clone(), uv3 = (Vector2[])m.uv3.Clone(), uv4 = (Vector2[])m.uv4.Clone(),
						colors = (Color[])m.colors.Clone(), triangles = (int[])m.triangles.Clone(), bounds = m.bounds };
					ownMesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; ownMesh = true; }
		}
	}
}
