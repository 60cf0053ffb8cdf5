public static class GameLoader
{
	// false while SceneLoadingManager loads a scene
	public static bool SceneDidLoaded = true;
}
