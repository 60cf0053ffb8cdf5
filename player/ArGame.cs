// The AR mini-game: its scene is one root (Prefabs/ARGame/ARGame) that its exits to the map destroy. The main scene's
// UI root holds the AR button, shown with the map screen and wired as the inspector wires it: the UI camera off (the
// exits switch it back on), the map screen left, then the AR scene loaded over the main scene.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Program
{
	static void ArGame(UIManager manager)
	{
		EngineHost.RegisterScene("ARGame", () => Piece("Prefabs/ARGame/ARGame"));
		Button button = Child(manager.gameObject, "ARGameButton").AddComponent<Button>();
		button.onClick.AddListener(() => manager.UICamera.enabled = false);
		button.onClick.AddListener(() => LeaveMap(UIManager.Get(UIScreens.MapUI)));
		button.onClick.AddListener(() => SceneManager.LoadScene("ARGame", LoadSceneMode.Additive));
		manager.OnChangeCurrentScreen += screen => button.gameObject.SetActive(screen == UIScreens.MapUI);
	}

	// the AR scene takes the place of the main scene's: the map screen is left as a scene change leaves it (closed,
	// its object off), and the exits to the map open it again
	static void LeaveMap(BaseUI map)
	{
		map.CloseAndNoOpenPreWind(true);
		map.gameObject.SetActive(false);
	}
}
