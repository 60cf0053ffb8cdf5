/*
 * Splash controller that raises the static SplashIntroFadeOut event at once in Start.
 * SendEventActionFadeOut is public, so other code can raise the event too. The private coroutines
 * either raise it after a 1.5 second delay or only wait 0.1 seconds. Start reads none of the
 * serialized tween or flag fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplashLoader : MonoBehaviour
{
	public static event Action SplashIntroFadeOut;
	
	private const int NUMBER_TO_SHOW_INTRO_SCENE = 1;
	private const float FADE_ANIMATION_DURATION = 0.5f;

	[SerializeField]
	private UITweenColor spriteTweenColor = null;
	
	[SerializeField]
	private bool needshowNextScene = false;

	[SerializeField]
	private bool useGUIDimention = false;
	
	private void Start()
	{
		SendEventActionFadeOut();
	}
   

	private void OnSceneLoaded()
	{
		if (needshowNextScene)
			StartCoroutine(LoadNewSceneCoroutine());
		else
		{
			StartCoroutine(MainSceneCoroutineAfterLoading());
		}
	}

	private IEnumerator LoadNewSceneCoroutine()
	{

		yield return new WaitForSeconds(0.1f);

	}

	private IEnumerator MainSceneCoroutineAfterLoading()
	{
		
		yield return new WaitForSeconds(1.5f);

		SendEventActionFadeOut();
	}

	public void SendEventActionFadeOut()
	{
		if (SplashIntroFadeOut != null) SplashIntroFadeOut();
	 
	}

	private void DrawingObjectsSetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
