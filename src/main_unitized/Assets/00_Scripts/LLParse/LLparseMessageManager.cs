using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The player's inbox on the game server: friend rewards, friend invites and notices (RewardItem). Which messages were
/// opened is kept in the prefs.
/// The server is not reachable here: requests fail and the inbox stays empty.
/// </summary>
public class LLparseMessageManager : SingletonMonoBehaviour<LLparseMessageManager>
{
	private const string REWARD_POINT_KEY = "MessageRewardPoint";

	public static event Action GetRewardSuccess;
	public static event Action GetRewardFail;

	public event Action<int> DataCountChange;
	public event Action RewardDatachange;

	public List<RewardItem> rewardItemData = new List<RewardItem>();

	private List<string> rewardPoint;
	private int newDataCount;

	// the ids of the opened messages
	public List<string> RewardPoint
	{
		get
		{
			if (rewardPoint == null)
			{
				rewardPoint = Json.Deserialize<List<string>>(CustomPlayerPrefs.GetString(REWARD_POINT_KEY)) ?? new List<string>();
			}
			return rewardPoint;
		}
	}

	// messages that arrived unopened since the player last looked
	public int NewDataCount
	{
		get { return newDataCount; }
		set
		{
			newDataCount = value;
			if (DataCountChange != null)
			{
				DataCountChange(newDataCount);
			}
		}
	}

	public void GetNetworkResult()
	{
		GetMessageInfo("1");
	}

	public void GetMessageInfo(string page)
	{
		GenericNetworkManager.Instance.GameAPICall("message", LLParseManagerOURS.Instance.Form("page", page), (object data) =>
			{
				rewardItemData = Json.Deserialize<List<RewardItem>>(Json.Serialize(data)) ?? new List<RewardItem>();
				NewDataCount = rewardItemData.FindAll(t => !RewardPoint.Contains(t.id)).Count;
				FireRewardDatachange();
			});
	}

	// claims the reward of a message
	public void UpdateMessage(string id)
	{
		GenericNetworkManager.Instance.GameAPICall("updateMessage", LLParseManagerOURS.Instance.Form("id", id), (object data) =>
			{
				RewardItem item = rewardItemData.Find(t => t.id == id);
				if (item != null)
				{
					item.award = "0";
				}
				if (GetRewardSuccess != null)
				{
					GetRewardSuccess();
				}
				FireRewardDatachange();
			}, (int code) =>
			{
				if (GetRewardFail != null)
				{
					GetRewardFail();
				}
			});
	}

	public void SaveRewardPointData(string id)
	{
		if (!RewardPoint.Contains(id))
		{
			RewardPoint.Add(id);
			CustomPlayerPrefs.SetString(REWARD_POINT_KEY, Json.Serialize(RewardPoint), true);
			FireRewardDatachange();
		}
	}

	// a message is unopened or its reward not yet claimed
	public bool IsShowRedPoint()
	{
		return rewardItemData.Exists(t => !RewardPoint.Contains(t.id) || "1".Equals(t.award));
	}

	private void FireRewardDatachange()
	{
		if (RewardDatachange != null)
		{
			RewardDatachange();
		}
	}
}
