// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): scenes are the builders registered
// with EngineHost.RegisterScene; a load happens at the end of the current frame, as in Unity.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly string m_Name;
		internal Scene(string name) { m_Name = name; }
		public string name { get { return m_Name; } }
		public bool isLoaded { get { return m_Name == EngineWorld.s_ActiveScene; } }
		public bool IsValid() { return m_Name != null; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(EngineWorld.s_ActiveScene); }

		static string NameOf(int index)
		{
			return index >= 0 && index < EngineWorld.s_SceneOrder.Count ? EngineWorld.s_SceneOrder[index] : "#" + index;
		}

		public static void LoadScene(string sceneName) { EngineWorld.RequestLoad(sceneName, false); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineWorld.RequestLoad(sceneName, mode == LoadSceneMode.Additive); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineWorld.RequestLoad(sceneName, false); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineWorld.RequestLoad(sceneName, mode == LoadSceneMode.Additive); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
	}
}
