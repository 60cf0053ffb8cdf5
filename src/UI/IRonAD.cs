using System;
using UnityEngine;

// Rewarded video ads (IronSource). The ad network is not reachable here: no video is ever ready.
public class IRonAD
{
	public static readonly IRonAD instance = new IRonAD();

	public bool IsVideoReady()
	{
		return false;
	}

	public bool CanPlayVideoAd()
	{
		if (!IsVideoReady())
		{
			Debug.Log("IRonAD: no rewarded video ready");
			return false;
		}
		return true;
	}

	public void ShowRewardedVideo(Action onRewarded)
	{
		if (!CanPlayVideoAd())
		{
			return;
		}
		onRewarded();
	}
}
