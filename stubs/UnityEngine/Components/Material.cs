// Stand-in for UnityEngine.Material and UnityEngine.Shader: a material keeps the shader and the property values set on it;
// nothing is drawn. Shader.Find answers a shader of that name; global shader values are kept too.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

		public static int PropertyToID(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
			return id;
		}

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static void SetGlobalFloat(string name, float value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalTexture(string name, Texture value) { globals[PropertyToID(name)] = value; }
		public static Vector4 GetGlobalVector(string name) { object v; return globals.TryGetValue(PropertyToID(name), out v) && v is Vector4 f ? f : Vector4.zero; }
	}

	public class Material : Object
	{
		// A list, not a dictionary, so that Instantiate gives the copy its own values.
		sealed class Property { public int id; public object value; }
		readonly List<Property> values = new List<Property>();
		public Shader shader;
		public int renderQueue = -1;

		Material() : this(Shader.Find("Standard")) { } // for a placeholder loaded from Resources
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			foreach (Property p in source.values) values.Add(new Property { id = p.id, value = p.value });
		}

		void Set(int id, object value)
		{
			Property p = values.Find(x => x.id == id);
			if (p == null) values.Add(new Property { id = id, value = value }); else p.value = value;
		}

		T Get<T>(int id, T fallback) { Property p = values.Find(x => x.id == id); return p != null && p.value is T t ? t : fallback; }

		public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
		// No shader source is here: a material has the properties that were given values.
		public bool HasProperty(int id) { return values.Exists(p => p.id == id); }

		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int id, Color value) { Set(id, value); }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int id) { return Get(id, Color.white); }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int id, float value) { Set(id, value); }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int id) { return Get(id, 0f); }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int id, Texture value) { Set(id, value); }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int id) { return Get<Texture>(id, null); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}
}
