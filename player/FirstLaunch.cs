// The first launch's part of MainNew: the first-launch flow (GUIFirstLaunchControl with its play button), the tutorial's
// manager with its reward and hints, the tutorial HUD on UIManager, the guides' manager with its hand, and the loading
// overlay that covers the screen as the scene starts.
using UnityEngine;

public static partial class Program
{
	static void FirstLaunch()
	{
		Piece("Prefabs/FirstLaunch/GUIFirstLaunchControl");
		Piece("Prefabs/FirstLaunch/TutorialManager");
		Piece("Prefabs/UI/TutorialHud", Object.FindObjectOfType<UIManager>().transform);
		Piece("Prefabs/FirstLaunch/GuideManager");
		Piece("Prefabs/UI/LoadFrontUI", Object.FindObjectOfType<UIManager>().transform);
	}

	// "OnSceneLoaded" to MainNew's objects (the splash loader, which calls its own, excepted)
	static void SceneLoaded()
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.parent == null && t.GetComponent<NewSplashLoader>() == null) t.BroadcastMessage("OnSceneLoaded", SendMessageOptions.DontRequireReceiver);
	}
}
