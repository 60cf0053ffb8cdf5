/*
 * Drives a splash screen, and Start skips everything when the loaded scene is MainNew. With
 * needshowNextScene set, it chooses between the intro and buffer scenes and loads the chosen one a
 * frame later. Otherwise it waits for pending texture collections plus 1.5 seconds, then raises
 * SplashIntroFadeOut, hides the splash object and destroys it. Listeners attach to the static
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewSplashLoader : MonoBehaviour
{
	public static event Action SplashIntroFadeOut;
	
	private const int NUMBER_TO_SHOW_INTRO_SCENE = 1;
	private const float FADE_ANIMATION_DURATION = 0.5f;

	[SerializeField]
	private bool needshowNextScene = false;

	private Image splashSprite;
	private UITweenColor spriteTweenColor;
	private UITweenColor SpriteTweenColor
	{
		get { return spriteTweenColor ?? (spriteTweenColor = gameObject.GetComponent<UITweenColor>()); }
	}

	private void Start()
	{
		if (!Application.loadedLevelName.Equals("MainNew"))
		{
			OnSceneLoaded();
		}
	}

	private void OnSceneLoaded()
	{
		if (needshowNextScene)
			StartCoroutine(LoadNewSceneCoroutine());
		else
		{
			CustomPlayerPrefs.SetBool("IntroSceneWasPlayedNow", false, true);
			
			StartCoroutine(MainSceneCoroutineAfterLoading());
		}
	}

	private void OnDisable()
	{
		if (splashSprite != null)
		{
			if (!needshowNextScene)
				Resources.UnloadAsset(splashSprite);
			
			splashSprite = null;
		}
	}

	private bool IsIntroPrevScene()
	{
		return CustomPlayerPrefs.GetBool("IntroSceneWasPlayedNow");
	}

	private IEnumerator LoadNewSceneCoroutine()
	{
		// The intro is chosen while the IntroScenePlayed count is below 1: a stored 0 picks
		// IntroSceneId and a stored 1 picks BufferSceneId.
		var showIntro = CustomPlayerPrefs.GetInt("IntroScenePlayed") < NUMBER_TO_SHOW_INTRO_SCENE;
		var nextSceneId = showIntro
			? SceneLoadingManager.Instance.IntroSceneId
			: SceneLoadingManager.Instance.BufferSceneId;
		CustomPlayerPrefs.SetBool("IntroSceneWasPlayedNow", showIntro, true);
		CustomPlayerPrefs.SetBool("IntroSceneWasPlayedNow", true, true);
		// Loading starts one frame after the preferences are written.
		yield return null;

		SceneLoadingManager.Instance.LoadSceneById(nextSceneId, true);
	}

	private IEnumerator MainSceneCoroutineAfterLoading()
	{
		// Blocks until every texture collection has finished loading, checking once per frame.
		while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1.5f);

		
		SpriteTweenColor.to = new Color(1, 1, 1, 0);
		spriteTweenColor.duration = 0.2f;
		SpriteTweenColor.AddOnFinished(() =>
		{
			SendEventActionFadeOut();	
			DrawingObjectsSetActive(false);
			RemoveSplashSprite();
		});
		SendEventActionFadeOut();
		DrawingObjectsSetActive(false);
		RemoveSplashSprite();
		
		Destroy(gameObject);
	}

	private void SendEventActionFadeOut()
	{
		if (SplashIntroFadeOut != null) SplashIntroFadeOut();
	}

	private void RemoveSplashSprite()
	{
		Destroy(this);
	}

	private void DrawingObjectsSetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
