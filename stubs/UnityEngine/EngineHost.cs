// Stand-in for Unity's player loop: the host's part. Not Unity API. The player and the tests load scenes and run frames
// through it; SceneManager.LoadScene and Application.LoadLevel go through the scenes registered here.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		// game time per frame, before Time.timeScale
		public static float FrameStep = 1f / 30f;

		public static bool HasQuit { get; private set; }

		// other stand-ins clear their static state here
		public static event Action OnReset;

		// clears the world (scripts hear OnDisable/OnDestroy, as in a scene unload), time, pending destroys and loads, the
		// prefs and Resources caches, and seeds Random the same each time, so a run is repeatable; registered scenes stay
		public static void Reset()
		{
			EngineWorld.Reset();
			Time.Reset();
			PlayerPrefs.ClearCache();
			Resources.Reset();
			ResourceFiles.Reset();
			Random.InitState(0);
			HasQuit = false;
			Action cb = OnReset;
			if (cb != null) cb();
		}

		// a scene: the code that builds its root objects; the order of registration gives the build index
		public static void RegisterScene(string name, Action build)
		{
			if (!EngineWorld.s_SceneOrder.Contains(name)) EngineWorld.s_SceneOrder.Add(name);
			EngineWorld.s_Scenes[name] = build;
		}

		// now: destroys every root object not marked DontDestroyOnLoad, then builds the scene; Awake/OnEnable of the
		// new objects run after the builder returns, Start on the next frame
		public static bool LoadScene(string name) { return EngineWorld.LoadSceneNow(name, false); }

		public static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

		// runs code that creates objects as a scene does: Awake/OnEnable come after it returns, so it can set
		// serialized fields first
		public static void Build(Action build) { EngineWorld.Build(build); }

		// one frame: Start of new scripts, FixedUpdate (per fixed step), Update, coroutines, Invoke, LateUpdate,
		// end-of-frame coroutines, destroys, scene loads; game time advances by FrameStep × Time.timeScale
		public static void Frame()
		{
			if (!HasQuit) EngineWorld.Frame(FrameStep);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !HasQuit; i++) Frame();
		}

		// runs frames until the condition holds (checked before each frame); false if maxFrames ran out first
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				if (HasQuit) return false;
				Frame();
			}
			return condition();
		}

		public static void Pause(bool paused) { EngineWorld.SendToAll("OnApplicationPause", new object[] { paused }); }

		// OnApplicationQuit to every script, then the objects are destroyed and PlayerPrefs saved
		public static void Quit()
		{
			if (HasQuit) return;
			HasQuit = true;
			EngineWorld.SendToAll("OnApplicationQuit", null);
			foreach (GameObject go in EngineWorld.SceneObjects())
				if (go.m_Transform.m_Parent == null) EngineWorld.DestroyNow(go);
			PlayerPrefs.Save();
		}
	}
}
