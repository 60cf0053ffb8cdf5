using System;
using ResultScenes;
using UnityEngine;

public class BuddyGameOverRenderControl : SingletonMonoBehaviour<BuddyGameOverRenderControl>
{
	public static event Action<ResultSceneType> OnResultSceneChanged;

	public Camera renderCamera;

	[SerializeField] private ResultSceneShowCondition[] conditions;
	[SerializeField] private DecorChunksScroller chunksScroller;

	private BaseResultScene currentScene;

	public DecorChunksScroller ChunksScroller
	{
		get { return chunksScroller; }
	}

	public bool IsDecorShouldBeScrolled
	{
		get { return currentScene != null && currentScene.IsDecorScrolling; }
	}

	public float ScrollSpeed
	{
		get { return chunksScroller.ScrollSpeed; }
	}

	public ResultSceneType Show()
	{
		Hide();

		ResultSceneShowCondition shownCondition = null;
		foreach (ResultSceneShowCondition condition in conditions)
		{
			if (condition.CanBeShown && (shownCondition == null || condition.Priority > shownCondition.Priority))
			{
				shownCondition = condition;
			}
		}

		ResultSceneType sceneType = ResultSceneType.Default;
		if (shownCondition != null && shownCondition.ResultScene != null)
		{
			currentScene = shownCondition.ResultScene;
			currentScene.gameObject.SetActive(true);
			currentScene.character = SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig;
			currentScene.Show();
			currentScene.PlaySound();
			renderCamera.transform.localPosition = currentScene.CameraPosition;
			renderCamera.transform.localEulerAngles = currentScene.CameraRotation;
			chunksScroller.transform.localPosition = currentScene.ChunkPosition;
			chunksScroller.transform.localEulerAngles = currentScene.ChunkRotation;
			chunksScroller.Activate(currentScene.IsDecorScrolling);
			sceneType = currentScene.ResultSceneType;
		}

		renderCamera.enabled = true;
		if (OnResultSceneChanged != null)
		{
			OnResultSceneChanged(sceneType);
		}
		return sceneType;
	}

	public void Hide()
	{
		if (currentScene != null)
		{
			currentScene.StopSound();
			currentScene.Hide();
			currentScene.gameObject.SetActive(false);
			currentScene = null;
			chunksScroller.Deactivate();
		}
		renderCamera.enabled = false;
	}
}
