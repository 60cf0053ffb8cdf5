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

		public void GetUVs(int channel, List<Vector2> uvs)
		{
			uvs.Clear();
			uvs.AddRange(channel == 0 ? uv : channel == 1 ? uv2 : channel == 2 ? uv3 : uv4);
		}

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

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; colors = new Color[0]; triangles = new int[0];
			uv = new Vector2[0]; uv2 = new Vector2[0]; uv3 = new Vector2[0]; uv4 = new Vector2[0];
			bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		public void MarkDynamic() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		int meshOwner; // the instance id of the filter whose own copy m_Mesh is (a clone is not it)

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; meshOwner = 0; } }

		// As in Unity, reading mesh gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (meshOwner != GetInstanceID() && m_Mesh != null)
				{
					Mesh m = m_Mesh;
					m_Mesh = new Mesh { name = m.name + " Instance", vertices = (Vector3[])m.vertices.Clone(), normals = (Vector3[])m.normals.Clone(),
						uv = (Vector2[])m.uv.Clone(), uv2 = (Vector2[])m.uv2.Clone(), uv3 = (Vector2[])m.uv3.Clone(), uv4 = (Vector2[])m.uv4.Clone(),
						colors = (Color[])m.colors.Clone(), triangles = (int[])m.triangles.Clone(), bounds = m.bounds };
					meshOwner = GetInstanceID();
				}
				else if (m_Mesh == null) { m_Mesh = new Mesh(); meshOwner = GetInstanceID(); }
				return m_Mesh;
			}
			set { m_Mesh = value; meshOwner = GetInstanceID(); }
		}
	}
}
