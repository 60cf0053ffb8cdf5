using System;
using System.Collections.Generic;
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

	// the game's static events, plain-class singletons and UIManager's open-screen lists outlive a scene; a test starts
	// without those of earlier tests
	public static void New(bool keepPrefs = false)
	{
		EngineHost.Reset();
		if (!keepPrefs) PlayerPrefs.DeleteAll();
		foreach (Type type in typeof(Profile).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsLiteral) continue;
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) || (field.FieldType == type && !typeof(UnityEngine.Object).IsAssignableFrom(type)))
					field.SetValue(null, null);
			}
		}
		FirstLaunchSpawner.IsChunksShouldBeSpawned = false;
		UIManager.mPreWindowStack.Clear();
		((LinkedList<BaseUI>)typeof(UIManager).GetField("openedUIs", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		((Dictionary<UIScreens, BaseUI>)typeof(UIManager).GetField("opendUIMap", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
	}

	// a new install started as `dotnet run --project player` starts it: FirstLaunchUI is open
	public static void StartNewInstall()
	{
		New();
		Xunit.Assert.True(Program.Start(900));
	}

	// a start after a first launch played to its end (saved as the first launch's test sees it: FullyComplete, the
	// tutorial and the first-game guide done), with what earlier sessions saved: MapUI is open
	public static void StartOnMap(Action saved = null)
	{
		New();
		GuideManager.Instance.SetFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID);
		Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
		Profile.Instance.IsTutorialCompleted = true;
		if (saved != null) saved();
		EngineHost.Reset();
		Xunit.Assert.True(Program.Start(900));
	}

	// the program quits and starts again on the same prefs
	public static void Restart()
	{
		EngineHost.Quit();
		New(true);
		Xunit.Assert.True(Program.Start(900));
	}

	// a player's command, as the start reads them (player/Input.cs); fails when its path matched nothing
	public static string Play(string command)
	{
		string said = Program.Command(command);
		Xunit.Assert.DoesNotContain("matched nothing", said);
		return said;
	}

	// a fresh world with a UIManager
	public static UIManager NewUIManager()
	{
		New();
		UIManager manager = new GameObject("UIManager").AddComponent<UIManager>();
		Set(manager, "touchButton", new GameObject("TouchButton"));
		return manager;
	}

	// TaskManager builds its list from the scene's task missions; a test scene has none
	public static void NoTaskMissions()
	{
		TaskManager tasks = new TaskManager();
		tasks.taskMissions = new TaskMission[0];
		Set(tasks, "instance", tasks);
	}

	// the scene's TextParserManager with the shipped price and booster tables
	public static TextParserManager BoosterData()
	{
		TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		Set(parser, "pricesData", Resources.Load<TextAsset>("Data/prices"));
		Set(parser, "boosterData", Resources.Load<TextAsset>("Data/boosters"));
		Set(parser, "cnShopItemPrice", Resources.Load<TextAsset>("Data/cn_shop_prices"));
		return parser;
	}

	// a booster item under the BoosterManager, as the scene places them
	public static BoosterShopItem Booster(BoosterType type, string priceKey = null)
	{
		BoosterShopItem booster = new GameObject(type.ToString()).AddComponent<BoosterShopItem>();
		booster.transform.parent = BoosterManager.Instance.transform;
		Set(booster, "boosterType", type);
		if (priceKey != null) Set(booster, "priceKey", priceKey);
		return booster;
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
