/*
 * Runs the pre-game countdown screen. While enabled, it mirrors the profile's coin and gem totals
 * into two animated counters. Each time the screen opens, a coroutine shrinks a progress bar over
 * perGameTime seconds and then opens the game screen. The countdown advances only while UIManager
 * reports a pre-game, so it pauses whenever that flag is off.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using RamboHero;
using UnityEngine.UI;

public class PreGameUI : BaseUI
{
	public static int CurrentZone { get; set; }

	[SerializeField]
	private DynamicCounter dynamicCounterGames = null;
	[SerializeField]
	private DynamicCounter dynamicCounterCoins = null;
	[SerializeField]
	private Image progressBar = null;

	[SerializeField]
	private float perGameTime = 4.0f;

	public override void OnEnable ()
	{
		base.OnEnable ();
		Profile.OnCoinsChanged += Profile_OnCoinsChanged;
		Profile.OnGemsChanged += Profile_OnGemsChanged;

		OnOpen += OpenThisScreen;

		// Passing true sets the values without animation when the screen is enabled. The change
		// handlers below leave it out, so later updates animate.
		UpdateCounter(dynamicCounterCoins, Profile.Instance.Coins, true);
		UpdateCounter(dynamicCounterGames, Profile.Instance.Gems, true);
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		Profile.OnCoinsChanged -= Profile_OnCoinsChanged;
		Profile.OnGemsChanged -= Profile_OnGemsChanged;

		OnOpen -= OpenThisScreen;
	}
	
	void UpdateCounter (DynamicCounter targetCounter, int newValue, bool immediately = false)
	{
		targetCounter.SetValue(newValue, immediately);
	}
	
	void Profile_OnCoinsChanged ()
	{
		UpdateCounter(dynamicCounterCoins, Profile.Instance.Coins);
	}
	
	void Profile_OnGemsChanged ()
	{
		UpdateCounter(dynamicCounterGames, Profile.Instance.Gems);
	}

	void OpenThisScreen(BaseUI ui)
	{
		StartCoroutine(UpdateProgress());

	}

	public override void UpdateUI()
	{

	}
	
	IEnumerator UpdateProgress()
	{
		progressBar.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		float maxTime = perGameTime;
		// maxTime only drops while HasPreGame is true; otherwise the bar is redrawn at the same
		// width each frame.
		while (maxTime > 0)
		{
			if (UIManager.Instance.HasPreGame)
			{
				maxTime -= Time.deltaTime;
			}
			// The width offset grows from 0 to -Screen.width. With perGameTime 4 and 1 second
			// gone, maxTime is 3, t is 0.75, Lerp gives 0.25 and the offset is -0.25 *
			// Screen.width. Mathf.Lerp clamps t, so the last frame's negative maxTime still yields
			// a full -Screen.width.
			progressBar.rectTransform.sizeDelta = new Vector2(-Screen.width * Mathf.Lerp(1.0f, 0, maxTime / perGameTime), progressBar.rectTransform.sizeDelta.y);
			yield return 0;
		}
		
		// Alpha 0 hides the bar until the next run sets it opaque again.
		progressBar.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		UIManager.Get(UIScreens.GameUI).Open(true);
	}
}
