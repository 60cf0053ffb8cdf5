// Stand-in for UnityEngine.ScriptableObject (data objects outside the scene; CreateInstance calls Awake and OnEnable
// as Unity does).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			Type t = PrefabLoader.FindType(className);
			return t != null ? CreateInstance(t) : null;
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.FillSerializedDefaults(so, 0);
			so.Wake();
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		internal void Wake()
		{
			EngineWorld.CallMessage(this, "Awake");
			EngineWorld.CallMessage(this, "OnEnable");
		}
	}
}
