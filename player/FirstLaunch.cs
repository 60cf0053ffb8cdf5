// The first launch's part of MainNew: the first-launch flow (GUIFirstLaunchControl with its play button), the tutorial's
// manager with its reward and hints, the tutorial HUD on UIManager, the guides' manager with its hand, and the loading
// overlay that covers the screen as the scene starts.
using UnityEngine;

public static partial class Program
{
	static void FirstLaunch()
	{
		FirstLaunchPiece("Prefabs/FirstLaunch/GUIFirstLaunchControl");
		FirstLaunchPiece("Prefabs/FirstLaunch/TutorialManager");
		FirstLaunchPiece("Prefabs/UI/TutorialHud", Object.FindObjectOfType<UIManager>().transform);
		FirstLaunchPiece("Prefabs/FirstLaunch/GuideManager");
		FirstLaunchPiece("Prefabs/UI/LoadFrontUI", Object.FindObjectOfType<UIManager>().transform);
	}

	static void FirstLaunchPiece(string path, Transform parent = null)
	{
		GameObject template = Resources.Load<GameObject>(path);
		Object.Instantiate(template, parent).name = template.name;
	}

	// "OnSceneLoaded" to MainNew's objects (the splash loader, which calls its own, excepted)
	static void SceneLoaded()
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.parent == null && t.GetComponent<NewSplashLoader>() == null) t.BroadcastMessage("OnSceneLoaded", SendMessageOptions.DontRequireReceiver);
	}
}
