// Stand-in for Unity's Object.Instantiate internals (not Unity API): a deep copy of the hierarchy, every component and
// its field values, with references into the copied hierarchy re-pointed to the copies.
// Game scripts: the fields Unity serializes (public or [SerializeField], not static/readonly/[NonSerialized]; arrays,
// List<T> and [Serializable] classes copied by value). Engine and plugin stand-in classes: all instance fields except
// delegates and the engine's own bookkeeping (Object/GameObject/Component/Behaviour/MonoBehaviour/Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		sealed class Context
		{
			public readonly Dictionary<Object, Object> Objects = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			public readonly Dictionary<object, object> Plain = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			public readonly List<KeyValuePair<Component, Component>> Components = new List<KeyValuePair<Component, Component>>();
			public Object Map(Object o) { Object c; return Objects.TryGetValue(o, out c) ? c : o; }
		}

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_Engine = typeof(Object).Assembly;
		static readonly Type s_SerializeField = s_Engine.GetType("UnityEngine.SerializeField");
		static readonly HashSet<Type> s_Bookkeeping = new HashSet<Type>
		{
			typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject), typeof(Transform),
			typeof(RectTransform), typeof(ScriptableObject)
		};
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_HasReferences = new Dictionary<Type, bool>();

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			Context ctx = new Context();
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component comp) source = comp.m_GameObject;
			if ((object)source == null)
			{
				Object copy = (Object)New(original.GetType());
				ctx.Objects[original] = copy;
				CopyFields(original, copy, ctx);
				copy.m_Name = original.name + "(Clone)";
				copy.hideFlags = original.hideFlags;
				return copy;
			}

			GameObject clone = CloneHierarchy(source, ctx);
			foreach (KeyValuePair<Component, Component> p in ctx.Components) CopyFields(p.Key, p.Value, ctx);
			clone.m_Name = source.m_Name + "(Clone)";

			Transform ct = clone.m_Transform, st = source.m_Transform;
			if (parent != null)
			{
				ct.m_Parent = parent;
				parent.m_Children.Add(ct);
			}
			if (position.HasValue)
			{
				ct.position = position.Value;
				ct.rotation = rotation.Value;
			}
			else if (parent == null || worldSpace)
			{
				ct.position = st.position;
				ct.rotation = st.rotation;
			}
			EngineWorld.RefreshActive(clone);
			return original is GameObject ? clone : ctx.Map(original);
		}

		static GameObject CloneHierarchy(GameObject src, Context ctx)
		{
			GameObject go = new GameObject(src.m_Name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			go.isStatic = src.isStatic;
			go.hideFlags = src.hideFlags;
			ctx.Objects[src] = go;

			Transform st = src.m_Transform;
			RectTransform srt = st as RectTransform;
			if (srt != null)
			{
				RectTransform rt = new RectTransform();
				rt.m_AnchorMin = srt.m_AnchorMin;
				rt.m_AnchorMax = srt.m_AnchorMax;
				rt.m_SizeDelta = srt.m_SizeDelta;
				rt.m_Pivot = srt.m_Pivot;
				go.ReplaceTransform(rt);
			}
			Transform t = go.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			ctx.Objects[st] = t;

			foreach (Component sc in src.m_Components)
			{
				if (sc is Transform || sc.m_Destroyed) continue;
				Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
				c.m_GameObject = go;
				c.hideFlags = sc.hideFlags;
				if (c is Behaviour b) b.m_Enabled = ((Behaviour)sc).m_Enabled;
				go.m_Components.Add(c);
				ctx.Objects[sc] = c;
				ctx.Components.Add(new KeyValuePair<Component, Component>(sc, c));
				if (c is MonoBehaviour mb) EngineWorld.Register(mb);
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_GameObject.m_Destroyed) continue;
				GameObject cc = CloneHierarchy(child.m_GameObject, ctx);
				cc.m_Transform.m_Parent = t;
				t.m_Children.Add(cc.m_Transform);
			}
			return go;
		}

		static bool IsEngineType(Type t) { return t.Assembly == s_Engine || t.Assembly.GetName().Name == "Plugins"; }

		static FieldInfo[] FieldsOf(Type t)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(t, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			bool all = IsEngineType(t);
			foreach (FieldInfo f in t.GetFields(Declared))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (all || IsSerialized(f)) list.Add(f);
			}
			fields = list.ToArray();
			s_Fields[t] = fields;
			return fields;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && (s_SerializeField == null || !f.IsDefined(s_SerializeField, true))) return false;
			return SerializableType(f.FieldType, true);
		}

		// the field types Unity serializes
		static bool SerializableType(Type t, bool allowContainer)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return allowContainer && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowContainer && SerializableType(t.GetGenericArguments()[0], false);
			if (t.IsValueType) return true;
			if (t.IsInterface || t.IsAbstract || t.Assembly == typeof(object).Assembly) return false;
			return t.IsSerializable || IsEngineType(t);
		}

		static void CopyFields(object src, object dst, Context ctx)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (s_Bookkeeping.Contains(t)) continue;
				bool all = IsEngineType(t);
				foreach (FieldInfo f in FieldsOf(t))
				{
					object copy;
					if (TryCopy(f.GetValue(src), all, ctx, out copy)) f.SetValue(dst, copy);
				}
			}
		}

		// false: leave the destination's own value
		static bool TryCopy(object v, bool all, Context ctx, out object copy)
		{
			copy = null;
			if (v == null) return true;
			Object o = v as Object;
			if ((object)o != null) { copy = ctx.Map(o); return true; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) { copy = v; return true; }
			if (v is Delegate) return false;
			if (t.IsValueType)
			{
				copy = RuntimeHelpers.GetObjectValue(v);
				if (HasReferences(t))
				{
					foreach (FieldInfo f in AllFields(t))
					{
						object fc;
						if (!f.FieldType.IsPrimitive && TryCopy(f.GetValue(v), true, ctx, out fc)) f.SetValue(copy, fc);
					}
				}
				return true;
			}
			if (ctx.Plain.TryGetValue(v, out copy)) return true;
			Array arr = v as Array;
			if (arr != null)
			{
				if (arr.Rank != 1) { copy = arr.Clone(); return true; }
				Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
				ctx.Plain[v] = na;
				for (int i = 0; i < arr.Length; i++)
				{
					object e;
					if (TryCopy(arr.GetValue(i), all, ctx, out e)) na.SetValue(e, i);
				}
				copy = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				ctx.Plain[v] = list;
				foreach (object item in (IList)v)
				{
					object e;
					if (TryCopy(item, all, ctx, out e)) list.Add(e);
				}
				copy = list;
				return true;
			}
			if (all && !IsEngineType(t)) { copy = v; return true; }
			if (!all && !SerializableType(t, false)) return false;
			object n = New(t);
			ctx.Plain[v] = n;
			CopyFields(v, n, ctx);
			copy = n;
			return true;
		}

		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		static bool HasReferences(Type t)
		{
			bool has;
			if (s_HasReferences.TryGetValue(t, out has)) return has;
			s_HasReferences[t] = false;
			foreach (FieldInfo f in AllFields(t))
			{
				Type ft = f.FieldType;
				if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer) continue;
				if (!ft.IsValueType || ft == t || HasReferences(ft)) { has = true; break; }
			}
			s_HasReferences[t] = has;
			return has;
		}

		// As Unity's serializer does for a new script: serialized strings, arrays, lists and plain classes start empty, not null.
		internal static void FillSerializedDefaults(object obj, int depth)
		{
			if (depth > 7) return;
			for (Type t = obj.GetType(); t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(obj) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(obj, "");
					else if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
					else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft))
					{
						object v = New(ft);
						FillSerializedDefaults(v, depth + 1);
						f.SetValue(obj, v);
					}
				}
			}
		}

		internal static object New(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
