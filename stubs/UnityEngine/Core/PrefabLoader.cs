// Stand-in for Unity's prefab and asset files (not Unity API): reads <path>.prefab and <path>.asset text files from the
// Resources folders. A prefab becomes a GameObject template (not in the scene, gets no messages) that Instantiate copies.
//
// .prefab format (JSON), one object:
//   { "name": "Coin",                      optional, default: the file name
//     "active": true, "tag": "Untagged", "layer": 0,                     optional
//     "position": [0,1,0], "rotation": [0,90,0] (euler, or [x,y,z,w]), "scale": [1,1,1]   local, optional
//     "components": [ { "type": "CoinPickup", "enabled": true, "value": 5, "target": { "ref": "Body/Head" } }, ... ],
//     "children": [ { ...an object of the same shape... } ] }
// A component entry: "type" (class name or full name), optional "enabled"; every other key sets the field (any
// visibility) or settable property of that name. "Transform"/"RectTransform" entries set the object's transform
// (e.g. { "type": "RectTransform", "sizeDelta": [200,50], "anchorMin": [0,0] }). A member itself named "type" or
// "enabled" is written "$type" / "$enabled".
// Values: numbers, strings, true/false; enums by name or number; structs (Vector3, Color, Rect...) as an array of their
// fields in declaration order ([x,y,z], [r,g,b,a]) or an object { "x": 1 }; plain classes as objects; arrays and lists
// as arrays. Engine objects: { "ref": "path" } = an object in this prefab by child path ("" = the root), with optional
// "component": "TypeName" (default: the field's component type); { "resource": "path" } or a plain string = a
// Resources.Load of that path with the field's type.
// Inspector wiring: a UnityEvent member (a Button's "onClick"...) takes an array of persistent calls
//   [ { "target": { "ref": "Path", "component": "TypeName" }, "method": "Name", "argument": 3 } ]
// (target without "component" = the GameObject; "argument" optional, a value or a { "ref" }). An AnimationClip value may be
// given in place as { "name": "Show", "length": 0.5, "wrapMode": "Once", "events": [ { "time": 0.2, "functionName": "F" } ] },
// a Mesh (blank art of a model's size) as { "name": "Box", "bounds": { "center": [0,1,0], "size": [2,2,2] } },
// and a ScriptableObject (a state's behaviour) as { "type": "MyBehaviour", ...fields }.
// .asset format (JSON): { "type": "MyScriptableObject", ...fields as above } → a ScriptableObject; with "type":
// "RuntimeAnimatorController", an animator controller with its "states" (see Animator.cs); with "type": "Material" or
// "Mesh", placeholder art with the members given (a material's "shader", a mesh's "vertices", "triangles", "uv").
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

		internal static GameObject LoadPrefab(string file, string name)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), s_Options))
			{
				List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
				GameObject root = Build(doc.RootElement, name, null, pending);
				foreach (KeyValuePair<object, JsonElement> p in pending) SetMembers(p.Key, p.Value, root, file);
				return root;
			}
		}

		internal static Object LoadAsset(string file, string name, Type requested)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), s_Options))
			{
				Object asset = NewAsset(doc.RootElement, requested, null, file);
				if (asset != null) asset.m_Name = name;
				return asset;
			}
		}

		// a ScriptableObject (or an animator controller) of the entry's "type", with its members set
		static Object NewAsset(JsonElement e, Type requested, GameObject root, string file)
		{
			JsonElement typeName;
			Type type = e.TryGetProperty("type", out typeName) ? FindType(typeName.GetString()) : requested;
			if (type == null || type.IsAbstract || !requested.IsAssignableFrom(type)) return null;
			if (type == typeof(RuntimeAnimatorController) || type == typeof(AnimationClip) || type == typeof(Material) || type == typeof(Mesh))
			{
				Object o = (Object)Activator.CreateInstance(type, true);
				SetMembers(o, e, root, file);
				return o;
			}
			if (!typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			SetMembers(so, e, root, file);
			so.Wake();
			return so;
		}

		static GameObject Build(JsonElement e, string defaultName, Transform parent, List<KeyValuePair<object, JsonElement>> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName, true);
			if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
			if (e.TryGetProperty("tag", out v)) go.m_Tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (parent != null)
			{
				go.m_Transform.m_Parent = parent;
				parent.m_Children.Add(go.m_Transform);
			}
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = ce.GetProperty("type").GetString();
					Type type = FindType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogWarning("Prefab " + defaultName + ": no component type '" + typeName + "'");
						continue;
					}
					Component c = go.AddComponent(type);
					JsonElement en;
					if (c is Behaviour b && ce.TryGetProperty("enabled", out en)) b.m_Enabled = en.GetBoolean();
					pending.Add(new KeyValuePair<object, JsonElement>(c, ce));
				}
			}
			Transform t = go.m_Transform;
			if (e.TryGetProperty("position", out v)) t.m_LocalPosition = (Vector3)Convert(v, typeof(Vector3), null, null);
			if (e.TryGetProperty("rotation", out v))
				t.m_LocalRotation = v.GetArrayLength() == 4 ? (Quaternion)Convert(v, typeof(Quaternion), null, null) : Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null, null));
			if (e.TryGetProperty("scale", out v)) t.m_LocalScale = (Vector3)Convert(v, typeof(Vector3), null, null);
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement ch in v.EnumerateArray()) Build(ch, "GameObject", go.m_Transform, pending);
			return go;
		}

		static void SetMembers(object target, JsonElement e, GameObject root, string file)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "type" || p.Name == "enabled" && target is Behaviour) continue;
				string name = p.Name.TrimStart('$');
				try
				{
					if (!SetMember(target, name, p.Value, root))
						Debug.LogWarning(Path.GetFileName(file) + ": " + target.GetType().Name + " has no member '" + p.Name + "'");
				}
				catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is ArgumentException || ex is InvalidCastException || ex is KeyNotFoundException)
				{
					Debug.LogWarning(Path.GetFileName(file) + ": " + target.GetType().Name + "." + p.Name + ": " + ex.Message);
				}
			}
		}

		static bool SetMember(object target, string name, JsonElement value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (f != null && !f.IsLiteral)
				{
					f.SetValue(target, Convert(value, f.FieldType, root, target));
					return true;
				}
				PropertyInfo pi = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (pi != null && pi.CanWrite && pi.GetIndexParameters().Length == 0)
				{
					pi.SetValue(target, Convert(value, pi.PropertyType, root, target));
					return true;
				}
			}
			return false;
		}

		static object Convert(JsonElement e, Type t, GameObject root, object owner)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			Type inner = Nullable.GetUnderlyingType(t);
			if (inner != null) t = inner;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive)
			{
				if (e.ValueKind == JsonValueKind.String) return System.Convert.ChangeType(e.GetString(), t, System.Globalization.CultureInfo.InvariantCulture);
				if (t == typeof(float) || t == typeof(double)) return System.Convert.ChangeType(e.GetDouble(), t);
				return System.Convert.ChangeType(e.GetInt64(), t);
			}
			if (typeof(Object).IsAssignableFrom(t)) return ConvertObject(e, t, root);
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array arr = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) arr.SetValue(Convert(item, et, root, null), i++);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, et, root, null));
				return list;
			}
			if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.Array)
			{
				Events.UnityEventBase ev = (Events.UnityEventBase)Cloner.New(t);
				foreach (JsonElement item in e.EnumerateArray())
				{
					JsonElement v;
					Events.UnityEventBase.PersistentCall call = new Events.UnityEventBase.PersistentCall { methodName = item.GetProperty("method").GetString() };
					if (item.TryGetProperty("target", out v)) call.target = ConvertObject(v, typeof(Object), root);
					if (item.TryGetProperty("argument", out v))
					{
						if (v.ValueKind == JsonValueKind.Object && (v.TryGetProperty("ref", out _) || v.TryGetProperty("resource", out _))) call.objectArgument = ConvertObject(v, typeof(Object), root);
						else call.argument = v.GetRawText();
					}
					ev.m_PersistentCalls.Add(call);
				}
				return ev;
			}
			object instance = Cloner.New(t);
			if (e.ValueKind == JsonValueKind.Array)
			{
				List<FieldInfo> fields = new List<FieldInfo>(t.GetFields(Members));
				fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray())
				{
					if (i >= fields.Count) break;
					fields[i].SetValue(instance, Convert(item, fields[i].FieldType, root, null));
					i++;
				}
			}
			else
			{
				foreach (JsonProperty p in e.EnumerateObject()) SetMember(instance, p.Name, p.Value, root);
			}
			Cloner.FillSerializedDefaults(instance, 0);
			return instance;
		}

		static Object ConvertObject(JsonElement e, Type t, GameObject root)
		{
			if (e.ValueKind == JsonValueKind.String) return Resources.Load(e.GetString(), t);
			JsonElement v;
			if (e.TryGetProperty("resource", out v)) return Resources.Load(v.GetString(), t);
			if ((t == typeof(AnimationClip) || t == typeof(Mesh) || typeof(ScriptableObject).IsAssignableFrom(t)) && !e.TryGetProperty("ref", out v))
				return NewAsset(e, t, root, "asset");
			if (!e.TryGetProperty("ref", out v) || root == null) return null;
			string path = v.GetString().Trim('/');
			Transform found = path.Length == 0 || path == "." ? root.m_Transform : root.m_Transform.Find(path);
			if (found == null) throw new KeyNotFoundException("no object '" + path + "' in the prefab");
			GameObject go = found.m_GameObject;
			JsonElement comp;
			if (e.TryGetProperty("component", out comp)) return go.GetComponent(comp.GetString());
			if (typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
			return go;
		}

		// a persistent call's argument, kept as JSON text, in the type its method takes
		internal static object ConvertJson(string json, Type t)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, s_Options)) return Convert(doc.RootElement, t, null, null);
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found)) return found;
			found = Type.GetType(name);
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
			{
				if (found != null) break;
				found = a.GetType(name) ?? a.GetType("UnityEngine." + name) ?? a.GetType("UnityEngine.UI." + name);
			}
			foreach (Assembly a in assemblies)
			{
				if (found != null) break;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException ex) { types = ex.Types; }
				foreach (Type t in types) if (t != null && t.Name == name) { found = t; break; }
			}
			if (found != null) s_Types[name] = found;
			return found;
		}
	}
}
