// Stand-in for UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, TrailRenderer):
// they keep materials and settings; nothing is drawn. As in Unity, reading material(s) gives the renderer its own copies.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];
		int materialsOwner; // the instance id of the renderer whose own copies m_Materials are (a clone is not it)

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); materialsOwner = 0; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { Material[] m = m_Materials.Length > 0 ? sharedMaterials : new Material[1]; m[0] = value; sharedMaterials = m; }
		}

		public Material[] materials
		{
			get
			{
				if (materialsOwner != GetInstanceID())
				{
					for (int i = 0; i < m_Materials.Length; i++)
						if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
					materialsOwner = GetInstanceID();
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); materialsOwner = GetInstanceID(); }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new[] { value }; }
		}

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		// World bounds: the mesh's bounds moved by the transform, or a point at the object's position.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = LocalMesh();
				return mesh == null ? new Bounds(transform.position, Vector3.zero) : WorldBounds(transform, mesh.bounds);
			}
		}

		// The world-axis box around a local box carried by the transform.
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Matrix4x4 m = t.localToWorldMatrix;
			Bounds b = new Bounds(m.MultiplyPoint(local.center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}

		internal virtual Mesh LocalMesh() { return null; }
	}

	public class MeshRenderer : Renderer
	{
		internal override Mesh LocalMesh() { MeshFilter f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		internal override Mesh LocalMesh() { return sharedMesh; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class TrailRenderer : Renderer
	{
		public float startWidth = 1f;
		public float endWidth = 1f;
	}
}
