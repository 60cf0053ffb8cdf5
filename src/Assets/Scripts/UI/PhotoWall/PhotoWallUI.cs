/*
 * Displays the photo wall: each photo's upgrade progress, the total coin and gem reward, and a
 * reward button with a cooldown timer. Claiming needs a network connection and goes through
 * LLParsePhotoManager. That manager's success event or remaining-time event starts a cooldown,
 * saved in player prefs under a key for the current photo. While the cooldown runs, Update redraws
 * the remaining time each frame and re-enables the button when it reaches zero. The button is lit
 * and clickable only when the current photo is fully upgraded and no cooldown is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using RamboHero;

public class PhotoWallUI : BaseUI
{
	/// <summary>
	/// Filled in Awake from child PhotoItem components. ShowPhotoWallUI indexes it by photo wall
	/// position.
	/// </summary>
	PhotoItem[] SubPhotoItem;
	
	[SerializeField]
	private GameObject backUI;
	

	[SerializeField]
	private GameObject getRewardButton;
	[SerializeField]
	private Text rewardGoldText;
	[SerializeField]
	private Text rewardGemsText;


	[SerializeField]
	private Color buttonLight;
	[SerializeField]
	private Color buttonDark;

	[SerializeField]
	private Text timeText;
	private DateTime finishDate;

	/// <summary>
	/// True when no cooldown is counting; Update does nothing while it is true.
	/// </summary>
	bool isOver = true;

	void Awake()
	{
		UIEventListener.Get(backUI).onClick = BackScreen;
		UIEventListener.Get(getRewardButton).onClick = RewardPhoto;
        SubPhotoItem = GetComponentsInChildren<PhotoItem>();
	}

	void RewardPhoto(GameObject obj)
	{
		if (Application.internetReachability==NetworkReachability.NotReachable) 
		{
			Debug.Log("领取奖励需要连接网络！");
			UIManager.Instance.OpenDialog("gui.DialogPopup.content.rewardbynet", "gui.DialogPopup.title.tips", "gui.button.ok", null, DialogMood.Common, DialogType.other);
			return;
		}

		// Removing before adding keeps one subscription per handler, even after repeated taps
		// while a request is pending.
		LLParsePhotoManager.GetRewardSuccess -= GetRewardResult;
		LLParsePhotoManager.GetRewardSuccess += GetRewardResult;

		LLParsePhotoManager.GetRewardTime -= GetRewardFailTime;
		LLParsePhotoManager.GetRewardTime += GetRewardFailTime;

		LLParsePhotoManager.Instance.PhotoWallDHasReward();
	}

	void GetRewardResult()
	{
		// Both handlers unsubscribe whichever event fires, so one request is handled once.
		LLParsePhotoManager.GetRewardSuccess -= GetRewardResult;
		LLParsePhotoManager.GetRewardTime -= GetRewardFailTime;

		Profile.Instance.Gems += PhotoWallManager.Instance.TotalRewardGems;
		Profile.Instance.Coins += PhotoWallManager.Instance.TotalRewardCoins;

		isOver = false;

		getRewardButton.GetComponent<Image>().color = buttonDark;
		getRewardButton.GetComponent<UIEventListener>().enabled = false;

		SetFinishDate(PhotoWallManager.Instance.PwRewardTime(PhotoWallManager.Instance.CurrentPhotoID));
	}

	void GetRewardFailTime(double finishTime)
	{
		LLParsePhotoManager.GetRewardSuccess -= GetRewardResult;
		LLParsePhotoManager.GetRewardTime -= GetRewardFailTime;

		isOver = false;
		
		getRewardButton.GetComponent<Image>().color = buttonDark;
		getRewardButton.GetComponent<UIEventListener>().enabled = false;

		// finishTime is cast to int and then divided by 60 with integer division: 3599 gives 59,
		// so the remainder is dropped.
		int currentTime = (int)finishTime / 60;

		SetFinishDate(currentTime);
	}

	/// <summary>
	/// The finish time is photoTime minutes from now, but the value saved is the current time.
	/// GetFinishDate later adds PwRewardTime to that saved start instead of photoTime.
	/// </summary>
	void SetFinishDate(int photoTime)
	{
		finishDate = System.DateTime.Now.AddMinutes(photoTime);
		
		CustomPlayerPrefs.SetString("photoTime"+PhotoWallManager.Instance.CurrentPhotoID,System.DateTime.Now.ToString(), true);
	}

	/// <summary>
	/// Returns true when the reward may be claimed: either no start time is saved, or the saved
	/// start plus PwRewardTime has passed. While the cooldown is still running, it returns false
	/// and sets isOver to false so Update begins the countdown.
	/// </summary>
	bool GetFinishDate()
	{
		if (!string.IsNullOrEmpty(CustomPlayerPrefs.GetString("photoTime"+PhotoWallManager.Instance.CurrentPhotoID))) 
		{
			var baseDate = DateTime.Parse(CustomPlayerPrefs.GetString("photoTime"+PhotoWallManager.Instance.CurrentPhotoID));

			finishDate = baseDate.AddMinutes(PhotoWallManager.Instance.PwRewardTime(PhotoWallManager.Instance.CurrentPhotoID));
			
			if (finishDate.Subtract(System.DateTime.Now) >= TimeSpan.Zero) 
			{
				isOver = false;
				return false;
			}
			else
			{
				isOver = true;
				return true;
			}
		}

		return true;
	}

	void Update()
	{
		if (!isOver) 
		{
			TimeSpan leftTime = finishDate.Subtract(System.DateTime.Now);
			if (leftTime < TimeSpan.Zero) leftTime = TimeSpan.Zero;
			timeText.text = timerString(leftTime);
			
			string leftTimeString = timerString(leftTime);
			// Compared as text with "00:00:00". Seconds are truncated, so any remainder under one
			// second already counts as finished.
			if (leftTimeString.Equals(System.TimeSpan.Zero.ToString())) 
			{
				isOver = true;
				
				getRewardButton.GetComponent<Image>().color = buttonLight;
				getRewardButton.GetComponent<UIEventListener>().enabled = true;
			}
		}
	}

	string timerString(TimeSpan leftTime)
	{
		return DecimalString(leftTime.Hours) + ":" + DecimalString(leftTime.Minutes) + ":" + DecimalString(leftTime.Seconds);
	}

	/// <summary>
	/// Pads single digits: 7 becomes "07", 12 stays "12".
	/// </summary>
	string DecimalString(int param)
	{
		return (param < 10 ? "0" : string.Empty) + param.ToString();
	}

    public void ShowPhotoWallUI()
    {
		PhotoWallManager.Instance.PhotoGradeFinish();

		rewardGoldText.text = PhotoWallManager.Instance.TotalRewardCoins.ToString();
		rewardGemsText.text = PhotoWallManager.Instance.TotalRewardGems.ToString();

        // The loop runs over PhotoWallID, so there must be at least that many PhotoItem children.
        // Each progress value is divided by 100, e.g. 45 becomes 0.45.
        for (int i = 0; i < PhotoWallManager.Instance.PhotoWallID.Length; i++)
        {
            SubPhotoItem[i].photoID = PhotoWallManager.Instance.PhotoWallID[i];
			SubPhotoItem[i].ShowPhotoProgress(PhotoWallManager.Instance.UseUpGradeValue(SubPhotoItem[i].photoID)/100f);
        }

		// Only exactly 100 counts as fully upgraded; any other value keeps the button dark.
		if (PhotoWallManager.Instance.UseUpGradeValue(PhotoWallManager.Instance.CurrentPhotoID) == 100) 
		{
			if (GetFinishDate()) 
			{
				getRewardButton.GetComponent<Image>().color = buttonLight;
				getRewardButton.GetComponent<UIEventListener>().enabled = true;
			}else 
			{
				getRewardButton.GetComponent<Image>().color = buttonDark;
				getRewardButton.GetComponent<UIEventListener>().enabled = false;
			}
		}
		else 
		{
			getRewardButton.GetComponent<Image>().color = buttonDark;
			getRewardButton.GetComponent<UIEventListener>().enabled = false;
		}
    }

	public override void UpdateUI()
	{
		ShowPhotoWallUI();
	}

	void BackScreen(GameObject obj)
	{
		CloseAndNoOpenPreWind();
		// Refreshes the upgrade screen's content directly instead of calling Open on it.
		PhotoWallUpgradeUI temp = (PhotoWallUpgradeUI)UIManager.Get(UIScreens.PhotoWallUpgradeUI);
		temp.ShowUpGradeUI();
	}
}
