// Stand-in for UnityEngine.Events (UnityEngine.CoreModule): UnityAction delegates and UnityEvent, whose Invoke really calls the listeners:
// first the persistent calls that the inspector sets (here: prefab data, see PrefabLoader.cs), then those added in code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Runtime listeners are not serialized, so a copy made by Instantiate starts without them, as in Unity.
		[NonSerialized] List<Delegate> listeners;
		List<Delegate> Calls { get { return listeners ??= new List<Delegate>(); } }

		protected void Add(Delegate call) { if (call != null) Calls.Add(call); }
		protected void Remove(Delegate call) { Calls.RemoveAll(d => d.Equals(call)); }
		public void RemoveAllListeners() { Calls.Clear(); }
		protected Delegate[] Snapshot() { return Calls.ToArray(); }

		// The inspector's calls: a method of the target object by name, with the call's own argument (JSON text) or,
		// when it has none, the event's value.
		[Serializable]
		internal sealed class PersistentCall
		{
			public Object target;
			public string methodName;
			public Object objectArgument;
			public string argument;
		}

		internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		protected void InvokePersistent(object[] values)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target == null) continue;
				MethodInfo method = null;
				for (Type t = call.target.GetType(); t != null && method == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (m.Name == call.methodName && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { method = m; break; }
				if (method == null)
				{
					Debug.LogError("Invalid persistent call: " + call.target.GetType().Name + "." + call.methodName);
					continue;
				}
				ParameterInfo[] ps = method.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					object value = call.objectArgument != null ? call.objectArgument
						: call.argument != null ? PrefabLoader.ConvertJson(call.argument, ps[0].ParameterType)
						: values.Length > 0 ? values[0] : null;
					if (value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
					args = new[] { value };
				}
				try { method.Invoke(call.target, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { InvokePersistent(new object[0]); foreach (var d in Snapshot()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(new object[] { arg0, arg1 }); foreach (var d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokePersistent(new object[] { arg0, arg1, arg2 }); foreach (var d in Snapshot()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
	}
}
