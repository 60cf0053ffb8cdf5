// Stand-in for UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, TrailRenderer):
// they keep materials and settings; nothing is drawn. As in Unity, reading material(s) gives the renderer its own copies.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material[] sharedMaterials = new Material[0];
		bool ownMaterials;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}

		public Material[] materials
		{
			get
			{
				if (!ownMaterials)
				{
					for (int i = 0; i < sharedMaterials.Length; i++)
						if (sharedMaterials[i] != null) sharedMaterials[i] = new Material(sharedMaterials[i]) { name = sharedMaterials[i].name + " (Instance)" };
					ownMaterials = true;
				}
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = (Material[])value.Clone(); ownMaterials = true; }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { sharedMaterial = value; ownMaterials = true; }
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
		public Transform rootBone;
		internal override Mesh LocalMesh() { return sharedMesh; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public void Clear() { }
	}
}
