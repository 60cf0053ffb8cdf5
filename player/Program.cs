// The start: plays the engine's part. Builds the splash scene's root objects, runs frames,
// and builds MainNew when the game loads it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		bool started = Start(900);
		Console.WriteLine(started ? "player: splash done" : "player: the splash did not fade out");
		EngineHost.Quit();
		return started ? 0 : 1;
	}

	// the splash scene is the first in the build; MainNew, the next, loads under it while the splash shows
	public static bool Start(int maxFrames)
	{
		EngineHost.RegisterScene("SplashScene", SplashScene);
		EngineHost.RegisterScene("MainNew", MainNew);
		bool fadedOut = false;
		Action onFadeOut = () => { fadedOut = true; Debug.Log("player: splash faded out"); };
		NewSplashLoader.SplashIntroFadeOut += onFadeOut;
		EngineHost.LoadScene("SplashScene");
		SceneManager.LoadScene("MainNew", LoadSceneMode.Additive);
		bool done = EngineHost.RunUntil(() => fadedOut, maxFrames);
		NewSplashLoader.SplashIntroFadeOut -= onFadeOut;
		return done;
	}

	// HouseKeeper joins here when it builds
	static void SplashScene()
	{
		GameObject splash = new GameObject("NewSplashLoader");
		splash.AddComponent<Image>();
		splash.AddComponent<UITweenColor>();
		splash.AddComponent<NewSplashLoader>();
	}

	// UIManager, GameStateMachine, Profile and the managers of the first screens join here as they build
	static void MainNew()
	{
	}
}
