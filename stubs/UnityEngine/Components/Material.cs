// Stand-in for UnityEngine.Material and UnityEngine.Shader: a material keeps the shader and the property values set on it;
// nothing is drawn. Shader.Find answers a shader of that name; global shader values are kept too.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		internal static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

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
		public static void SetGlobalColor(string name, Color value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalTexture(string name, Texture value) { globals[PropertyToID(name)] = value; }
		public static float GetGlobalFloat(string name) { object v; return globals.TryGetValue(PropertyToID(name), out v) && v is float f ? f : 0f; }
		public static Vector4 GetGlobalVector(string name) { object v; return globals.TryGetValue(PropertyToID(name), out v) && v is Vector4 f ? f : Vector4.zero; }
	}

	public class Material : Object
	{
		readonly Dictionary<int, object> values = new Dictionary<int, object>();
		public Shader shader;
		public int renderQueue = -1;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			foreach (var kv in source.values) values[kv.Key] = kv.Value;
		}

		T Get<T>(int id, T fallback) { object v; return values.TryGetValue(id, out v) && v is T t ? t : fallback; }

		public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
		public bool HasProperty(int id) { return shader != null; }

		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int id, Color value) { values[id] = value; }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int id) { return Get(id, Color.white); }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int id, float value) { values[id] = value; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int id) { return Get(id, 0f); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
		public void SetVector(int id, Vector4 value) { values[id] = value; }
		public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
		public Vector4 GetVector(int id) { return Get(id, Vector4.zero); }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int id, Texture value) { values[id] = value; }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int id) { return Get<Texture>(id, null); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		Vector4 ST(string name) { return Get(Shader.PropertyToID(name + "_ST"), new Vector4(1f, 1f, 0f, 0f)); }
		public void SetTextureOffset(string name, Vector2 value) { Vector4 st = ST(name); SetVector(name + "_ST", new Vector4(st.x, st.y, value.x, value.y)); }
		public Vector2 GetTextureOffset(string name) { Vector4 st = ST(name); return new Vector2(st.z, st.w); }
		public void SetTextureScale(string name, Vector2 value) { Vector4 st = ST(name); SetVector(name + "_ST", new Vector4(value.x, value.y, st.z, st.w)); }
		public Vector2 GetTextureScale(string name) { Vector4 st = ST(name); return new Vector2(st.x, st.y); }
	}
}
