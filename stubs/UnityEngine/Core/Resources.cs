// Stand-in for UnityEngine.Resources: loads from every folder named "Resources" under the game's src/ (merged as Unity
// does). .txt/.json/.csv/.bytes/.xml → TextAsset; .prefab → a GameObject template (see PrefabLoader.cs); .asset → a
// ScriptableObject (or a Material or Mesh with the members it gives). A missing GameObject, component, TextAsset,
// ScriptableObject or untyped load is null, as in Unity; missing art (textures, sprites, audio clips, materials, fonts,
// meshes) is a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void Reset() { s_Cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
			string cacheKey = key + "|" + type.FullName;
			Object cached;
			if (s_Cache.TryGetValue(cacheKey, out cached) && cached != null) return cached;
			Object result = LoadUncached(path, key, type);
			s_Cache[cacheKey] = result;
			return result;
		}

		static Object LoadUncached(string path, string key, Type type)
		{
			string name = Path.GetFileName(path);
			bool wantsGameObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			foreach (string file in ResourceFiles.Find(key))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".prefab" && (wantsGameObject || type == typeof(Object)))
				{
					GameObject go = PrefabLoader.LoadPrefab(file, name);
					return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
				}
				if (ext == ".asset" && !wantsGameObject && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(RuntimeAnimatorController) || type == typeof(Material) || type == typeof(Mesh)))
				{
					Object so = PrefabLoader.LoadAsset(file, name, type);
					if (so != null) return so;
				}
				if (ResourceFiles.IsText(ext) && (type == typeof(Object) || type == typeof(TextAsset)))
					return new TextAsset { m_Name = name, m_Bytes = File.ReadAllBytes(file) };
			}
			return Placeholder(name, type);
		}

		static Object Placeholder(string name, Type type)
		{
			if (type == typeof(TextAsset) || type.IsAbstract || type == typeof(Object) || type == typeof(GameObject)
				|| typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			Object o = (Object)Cloner.New(type);
			o.m_Name = name;
			Sprite sprite = o as Sprite;
			if (sprite != null) { sprite.texture = new Texture2D(8, 8) { name = name }; sprite.rect = new Rect(0f, 0f, 8f, 8f); }
			return o;
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest req = new ResourceRequest { m_Asset = Load(path, type) };
			req.Complete();
			return req;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) if (o is T t) list.Add(t);
			return list.ToArray();
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string folder = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
			foreach (string key in ResourceFiles.KeysUnder(folder))
			{
				Object o = Load(key, systemTypeInstance);
				if (o != null) list.Add(o);
			}
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}
}
