using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadingManager : SingletonMonoBehaviour<SceneLoadingManager>
{
	[SerializeField]
	private string introSceneId = "Intro";
	[SerializeField]
	private string bufferSceneId = "MainNew";

	public string IntroSceneId { get { return introSceneId; } }
	public string BufferSceneId { get { return bufferSceneId; } }

	public void LoadSceneById(string sceneId, bool isAsync)
	{
		GameLoader.SceneDidLoaded = false;
		if (isAsync)
		{
			SceneManager.LoadSceneAsync(sceneId).completed += operation => GameLoader.SceneDidLoaded = true;
		}
		else
		{
			SceneManager.LoadScene(sceneId);
			GameLoader.SceneDidLoaded = true;
		}
	}
}
