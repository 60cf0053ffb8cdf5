using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// Shared by the tests: a fresh engine world with prefs in a folder of the test run's own,
// and serialized fields set the way a scene sets them.
public static class TestScene
{
	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
	}

	public static void New()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
	}

	public static void Set(object target, string name, object value)
	{
		Field(target.GetType(), name).SetValue(target, value);
	}

	public static T Get<T>(object target, string name)
	{
		return (T)Field(target.GetType(), name).GetValue(target);
	}

	static FieldInfo Field(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (field != null) return field;
		}
		throw new MissingFieldException(name);
	}
}
