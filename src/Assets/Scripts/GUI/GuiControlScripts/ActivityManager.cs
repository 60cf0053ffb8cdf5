using System;
using System.Collections.Generic;
using UnityEngine;

// A timed collect event: during its time, runs spawn the current item to collect. Its time and progress come from
// the game server, which is not reachable here, so no activity is ever running.
public class ActivityManager : SingletonMonoBehaviour<ActivityManager>
{
	private const string ITEM_INDEX_KEY = "activity.item.index";

	[Serializable]
	public class ActivityItemInfo
	{
		public Sprite itemIcon;
		public BonusBase itemBonus;
	}

	[SerializeField] private List<ActivityItemInfo> items = new List<ActivityItemInfo>();

	private string startTime = string.Empty;
	private string endTime = string.Empty;

	public bool IsActivityTime
	{
		get
		{
			if (string.IsNullOrEmpty(startTime) || string.IsNullOrEmpty(endTime))
			{
				return false;
			}
			DateTime now = DateTime.Now;
			return now >= UnixTimeToDatetime(startTime) && now <= UnixTimeToDatetime(endTime);
		}
	}

	public bool IsFinishActivity
	{
		get { return !IsActivityTime || CurrentItemIndex >= items.Count; }
	}

	private int CurrentItemIndex
	{
		get { return CustomPlayerPrefs.GetInt(ITEM_INDEX_KEY, 0); }
	}

	public static DateTime UnixTimeToDatetime(string unixTime)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(long.Parse(unixTime)).ToLocalTime();
	}

	public ActivityItemInfo GetCurrentItemInfo()
	{
		return items.Count > 0 ? items[Mathf.Min(CurrentItemIndex, items.Count - 1)] : new ActivityItemInfo();
	}

	public void GetActivtiyData()
	{
		Debug.Log("ActivityManager: the activity server is not reachable, no activity");
	}

	public void SubmitCollect()
	{
		Debug.Log("ActivityManager: the activity server is not reachable, collect not submitted");
	}
}
