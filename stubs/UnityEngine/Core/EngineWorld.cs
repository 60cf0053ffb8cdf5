// Stand-in for Unity's player loop internals (not Unity API): the scene's objects, script messages found by name with
// reflection (cached per type), coroutines, Invoke, Destroy at the end of the frame, scene loading. EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineWorld
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Routine, Operation }

		sealed class Messages
		{
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;
		}

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Name;
			public float Due, Repeat;
			public bool Cancelled;
		}

		const float Epsilon = 1e-4f;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<Object> s_Destroying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		static readonly HashSet<MonoBehaviour> s_Awaking = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
		sealed class PendingLoad { public string Name; public bool Additive; public AsyncOperation Operation; }
		static readonly List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
		static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<string, MethodInfo[]> s_NamedMethods = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<Type, Type[]> s_Required = new Dictionary<Type, Type[]>();

		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly List<string> s_SceneOrder = new List<string>();
		internal static string s_ActiveScene = "";
		internal static int s_HoldMessages;
		internal static bool s_QuitRequested;

		// ---------- registry ----------
		internal static void Register(GameObject go) { s_GameObjects.Add(go); }
		internal static void Register(MonoBehaviour mb)
		{
			if (mb.m_Registered) return;
			mb.m_Registered = true;
			s_Behaviours.Add(mb);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_GameObjects.ToArray()) if (!go.m_Destroyed) yield return go;
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Reset()
		{
			// As a scene unload: scripts hear OnDisable/OnDestroy, so static subscriptions end with them.
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			foreach (GameObject go in s_GameObjects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Destroying.Clear();
			s_PendingLoads.Clear();
			s_ActiveScene = "";
			s_HoldMessages = 0;
			s_QuitRequested = false;
		}

		// ---------- messages ----------
		static Messages MessagesOf(Type type)
		{
			Messages m;
			if (s_Messages.TryGetValue(type, out m)) return m;
			m = new Messages
			{
				Awake = FindMessage(type, "Awake"),
				OnEnable = FindMessage(type, "OnEnable"),
				Start = FindMessage(type, "Start"),
				Update = FindMessage(type, "Update"),
				LateUpdate = FindMessage(type, "LateUpdate"),
				FixedUpdate = FindMessage(type, "FixedUpdate"),
				OnDisable = FindMessage(type, "OnDisable"),
				OnDestroy = FindMessage(type, "OnDestroy"),
				OnApplicationPause = FindMessage(type, "OnApplicationPause", typeof(bool)),
				OnApplicationQuit = FindMessage(type, "OnApplicationQuit"),
			};
			s_Messages[type] = m;
			return m;
		}

		static MethodInfo FindMessage(Type type, string name, params Type[] args)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo mi = t.GetMethod(name, Declared, null, args, null);
				if (mi != null && !mi.IsAbstract && !mi.ContainsGenericParameters) return mi;
			}
			return null;
		}

		// calls a message; exceptions are logged as Unity does; an IEnumerator result runs as a coroutine
		internal static object Call(object target, MethodInfo method, object[] args)
		{
			if (method == null) return null;
			object result;
			try { result = method.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null) StartCoroutine(mb, routine, null);
			return result;
		}

		internal static void CallMessage(Object target, string name)
		{
			Call(target, FindMessage(target.GetType(), name), null);
		}

		static MethodInfo[] NamedMethods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (s_NamedMethods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Declared))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) list.Add(mi);
			found = list.ToArray();
			s_NamedMethods[key] = found;
			return found;
		}

		// the method a SendMessage/Invoke/StartCoroutine(string) with this value reaches
		static MethodInfo PickMethod(Type type, string name, object value)
		{
			MethodInfo fallback = null;
			foreach (MethodInfo mi in NamedMethods(type, name))
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (value == null && ps.Length == 0) return mi;
				if (value != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return mi;
				if (fallback == null) fallback = mi;
			}
			return fallback;
		}

		static object[] ArgsFor(MethodInfo mi, object value)
		{
			ParameterInfo[] ps = mi.GetParameters();
			if (ps.Length == 0) return null;
			Type pt = ps[0].ParameterType;
			if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
			return new object[] { value };
		}

		internal static object CallByName(MonoBehaviour target, string name, object value, bool wantRoutine)
		{
			MethodInfo mi = PickMethod(target.GetType(), name, value);
			if (mi == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			if (!wantRoutine) return Call(target, mi, ArgsFor(mi, value));
			try { return mi.Invoke(target, ArgsFor(mi, value)); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo mi = PickMethod(mb.GetType(), name, value);
				if (mi == null) continue;
				received = true;
				Call(mb, mi, ArgsFor(mi, value));
			}
			return received;
		}

		internal static Type[] RequiredComponents(Type type)
		{
			Type[] found;
			if (s_Required.TryGetValue(type, out found)) return found;
			List<Type> list = new List<Type>();
			foreach (object attr in type.GetCustomAttributes(true))
			{
				if (attr.GetType().Name != "RequireComponent") continue;
				foreach (FieldInfo f in attr.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.FieldType == typeof(Type) && f.GetValue(attr) is Type t && !list.Contains(t)) list.Add(t);
			}
			found = list.ToArray();
			s_Required[type] = found;
			return found;
		}

		internal static bool TypeNameMatches(Type type, string name) { return type.Name == name || type.FullName == name; }

		// ---------- activation: Awake, OnEnable, OnDisable ----------
		internal static void Sync(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || s_HoldMessages > 0 || mb.m_GameObject == null) return;
			GameObject go = mb.m_GameObject;
			bool active = go.activeInHierarchy;
			bool dying = s_Destroying.Contains(mb) || s_Destroying.Contains(go);
			if (active && !mb.m_Awoken && !dying)
			{
				mb.m_Awoken = true;
				s_Awaking.Add(mb);
				Call(mb, MessagesOf(mb.GetType()).Awake, null);
				s_Awaking.Remove(mb);
				if (mb.m_Destroyed) return;
				active = go.activeInHierarchy;
			}
			else if (s_Awaking.Contains(mb)) return;   // OnEnable follows Awake; not a reparenting inside it
			bool on = active && mb.m_Enabled && mb.m_Awoken && !dying;
			if (on && !mb.m_EnabledCalled)
			{
				mb.m_EnabledCalled = true;
				Call(mb, MessagesOf(mb.GetType()).OnEnable, null);
			}
			else if (!on && mb.m_EnabledCalled)
			{
				mb.m_EnabledCalled = false;
				if (!active) StopCoroutines(mb, c => true);
				Call(mb, MessagesOf(mb.GetType()).OnDisable, null);
			}
			else if (!active && mb.m_Awoken) StopCoroutines(mb, c => true);
		}

		internal static void RefreshActive(GameObject go)
		{
			if (go == null || s_HoldMessages > 0) return;
			foreach (GameObject g in go.Walk(true))
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb) Sync(mb);
		}

		// runs a scene builder: Awake/OnEnable (and OnDisable) of what it creates or switches come after it returns, as at
		// a scene load
		internal static void Build(Action build)
		{
			s_HoldMessages++;
			try { build(); }
			finally { s_HoldMessages--; }
			if (s_HoldMessages > 0) return;
			for (int i = 0; i < s_Behaviours.Count; i++) Sync(s_Behaviours[i]);
		}

		static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_EnabledCalled; }

		// ---------- the frame ----------
		internal static void Frame(float step)
		{
			Time.Advance(step);
			RunStarts();
			int fixedSteps = 0;
			while (Time.s_FixedDeltaTime > 0f && Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + Epsilon)
			{
				if (++fixedSteps > 20) { Time.s_FixedTime = Time.s_Time; break; }
				Time.s_FixedTime += Time.s_FixedDeltaTime;
				Time.s_InFixedStep = true;
				try
				{
					RunMessage(m => m.FixedUpdate);
					Physics.SendTriggerContacts();
					ResumeCoroutines(Wait.FixedUpdate);
				}
				finally { Time.s_InFixedStep = false; }
			}
			RunStarts();
			RunMessage(m => m.Update);
			ResumeCoroutines(Wait.NextFrame);
			RunInvokes();
			Animator.TickAll(Time.deltaTime);
			Animation.TickAll();
			RunMessage(m => m.LateUpdate);
			Camera.SendRenderMessages();
			ResumeCoroutines(Wait.EndOfFrame);
			ProcessDestroys();
			ProcessSceneLoads();
			if (s_QuitRequested) EngineHost.Quit();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started || !Live(mb)) continue;
				mb.m_Started = true;
				Call(mb, MessagesOf(mb.GetType()).Start, null);
			}
		}

		static void RunMessage(Func<Messages, MethodInfo> pick)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				MethodInfo mi = pick(MessagesOf(mb.GetType()));
				if (mi != null && mb.m_Started && Live(mb)) Call(mb, mi, null);
			}
		}

		internal static void SendToAll(string name, object[] args)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) continue;
				Messages m = MessagesOf(mb.GetType());
				Call(mb, name == "OnApplicationPause" ? m.OnApplicationPause : m.OnApplicationQuit, args);
			}
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started: routine is null");
				return null;
			}
			if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				bool more;
				try { more = c.m_Routine.MoveNext(); }
				catch (Exception e)
				{
					Finish(c);
					Debug.LogException(e);
					return;
				}
				if (c.m_Done) return;
				if (!more) { Finish(c); return; }
				object y = c.m_Routine.Current;
				c.m_WaitFrame = Time.frameCount;
				if (y is WaitForSeconds)
				{
					c.m_Wait = Wait.Seconds;
					c.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
					return;
				}
				if (y is WaitForEndOfFrame) { c.m_Wait = Wait.EndOfFrame; return; }
				if (y is WaitForFixedUpdate) { c.m_Wait = Wait.FixedUpdate; return; }
				Coroutine inner = y as Coroutine;
				if (inner == null && y is IEnumerator)
				{
					inner = new Coroutine { m_Owner = c.m_Owner, m_Routine = (IEnumerator)y, m_Nested = true };
					s_Coroutines.Add(inner);
					Advance(inner);
				}
				if (inner != null)
				{
					if (inner.m_Done) continue;
					c.m_Wait = Wait.Routine;
					c.m_WaitRoutine = inner;
					return;
				}
				if (y is AsyncOperation)
				{
					c.m_Wait = Wait.Operation;
					c.m_WaitOperation = (AsyncOperation)y;
					return;
				}
				c.m_Wait = Wait.NextFrame;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			foreach (Coroutine w in s_Coroutines.ToArray())
				if (!w.m_Done && w.m_Wait == Wait.Routine && w.m_WaitRoutine == c) Advance(w);
		}

		static void ResumeCoroutines(Wait phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				bool ready;
				switch (c.m_Wait)
				{
					case Wait.NextFrame: ready = phase == Wait.NextFrame && Time.frameCount > c.m_WaitFrame; break;
					case Wait.Seconds: ready = phase == Wait.NextFrame && Time.frameCount > c.m_WaitFrame && Time.time + Epsilon >= c.m_WaitUntil; break;
					case Wait.Routine: ready = phase == Wait.NextFrame && c.m_WaitRoutine.m_Done; break;
					case Wait.Operation: ready = phase == Wait.NextFrame && c.m_WaitOperation.isDone; break;
					default: ready = phase == c.m_Wait; break;
				}
				if (ready) Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Coroutines)
				if (!c.m_Done && c.m_Owner == (object)owner && match(c)) Stop(c);
		}

		static void Stop(Coroutine c)
		{
			c.m_Done = true;
			if (c.m_Wait == Wait.Routine && c.m_WaitRoutine != null && c.m_WaitRoutine.m_Nested) Stop(c.m_WaitRoutine);
		}

		// ---------- Invoke ----------
		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Name = name, Due = Time.time + time, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (InvokeEntry e in s_Invokes) if (e.Owner == (object)owner && (name == null || e.Name == name)) e.Cancelled = true;
			s_Invokes.RemoveAll(e => e.Cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			foreach (InvokeEntry e in s_Invokes) if (!e.Cancelled && e.Owner == (object)owner && (name == null || e.Name == name)) return true;
			return false;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Cancelled) continue;
				if (e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
				if (Time.time + Epsilon < e.Due) continue;
				if (e.Repeat > 0f) e.Due += e.Repeat;
				else e.Cancelled = true;
				CallByName(e.Owner, e.Name, null, false);
			}
			s_Invokes.RemoveAll(e => e.Cancelled);
		}

		// ---------- Destroy ----------
		internal static void QueueDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
		}

		static void ProcessDestroys()
		{
			List<Object> due = new List<Object>();
			s_Destroys.RemoveAll(p =>
			{
				if (Time.time + Epsilon < p.Value) return false;
				due.Add(p.Key);
				return true;
			});
			foreach (Object o in due) DestroyNow(o);
			Compact();
		}

		static void Compact()
		{
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed || s_Destroying.Contains(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>(go.Walk(true));
			foreach (GameObject g in all) s_Destroying.Add(g);
			try
			{
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb) Sync(mb);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb) Retire(mb);
			}
			finally
			{
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components) c.m_Destroyed = true;
					g.m_Destroyed = true;
					s_Destroying.Remove(g);
				}
			}
			Transform t = go.m_Transform;
			if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
		}

		static void DestroyComponent(Component c)
		{
			s_Destroying.Add(c);
			try
			{
				if (c is MonoBehaviour mb) { Sync(mb); Retire(mb); }
			}
			finally
			{
				s_Destroying.Remove(c);
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
		}

		static void Retire(MonoBehaviour mb)
		{
			StopCoroutines(mb, c => true);
			CancelInvoke(mb, null);
			if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, MessagesOf(mb.GetType()).OnDestroy, null);
		}

		// ---------- scenes ----------
		internal static int SceneIndex(string name) { return s_SceneOrder.IndexOf(name); }

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			s_PendingLoads.Add(new PendingLoad { Name = name, Additive = additive, Operation = op });
			return op;
		}

		static void ProcessSceneLoads()
		{
			while (s_PendingLoads.Count > 0)
			{
				PendingLoad p = s_PendingLoads[0];
				if (!p.Operation.allowSceneActivation) { p.Operation.m_Progress = 0.9f; return; }
				s_PendingLoads.RemoveAt(0);
				LoadSceneNow(p.Name, p.Additive);
				p.Operation.Complete();
			}
		}

		internal static bool LoadSceneNow(string name, bool additive)
		{
			Action build;
			if (name == null || !s_Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return false;
			}
			if (!additive)
			{
				foreach (GameObject go in s_GameObjects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
				Compact();
				s_ActiveScene = name;
				Time.s_TimeSinceLevelLoad = 0f;
			}
			Build(build);
			return true;
		}
	}
}
