using System;
using UnityEngine;

// Video and interstitial ads (Fyber). The ad network is not reachable here: no ad is ever available,
// and a video that is asked for finishes at once, unwatched.
public class FyberManager : SingletonMonoBehaviour<FyberManager>
{
	public event Action<bool> OnVideoAdFinished;

	public VideoRequestFrom VideoFrom { get; private set; }

	public void RequestVideoAd()
	{
		Debug.Log("FyberManager: video ads are not available");
	}

	public bool IsVideoAvailable(VideoRequestFrom from)
	{
		return false;
	}

	public void ShowVideoAd(VideoRequestFrom from)
	{
		VideoFrom = from;
		bool finished = IsVideoAvailable(from);
		if (OnVideoAdFinished != null)
		{
			OnVideoAdFinished(finished);
		}
	}

	public void ShowInsertAD(InsertADFrom from)
	{
		Debug.Log("FyberManager: no interstitial ad for " + from);
	}
}
