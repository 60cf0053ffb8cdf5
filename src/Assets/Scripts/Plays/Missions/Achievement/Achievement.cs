/*
 * Turns a Mission on the same GameObject into an achievement with a coin or gem reward. Reload
 * loads stored data, reads the reward amount and currency by the mission's description key, and
 * subscribes to the mission's completion and reward events. Completion stores run statistics,
 * reports the achievement to GameCenterManager and raises OnEarned. GetReward then offers the
 * reward in a popup, and closing that popup marks the mission rewarded.
 */
using UnityEngine;

public class Achievement : MonoBehaviour
{
	#region Fields

	public static readonly string ACHIEVEMENT_HIGHSCORE_KEY = "achievement-progress-";
	
	[SerializeField]
	private string achievementItemId;
	public string PreEarnedDescription;
	public string EarnedDescription;
	public string GooglePlayAchieveId;

	private Mission attachedMission;
	private AchievementDataContainer dataContainer;

	#endregion Fields

	#region Properties

	public AchievementDataContainer DataContainer
	{
		get 
		{
			if (dataContainer == null)
			{
				dataContainer = GetComponent<AchievementDataContainer>();
			}

			return dataContainer;
		}
	}

	public Mission AttachedMission
	{
		get
		{
			if (attachedMission == null)
			{
				attachedMission = GetComponent<Mission>();
			}

			return attachedMission;
		}
		set 
		{
			attachedMission = value;
		}
	}

	public bool IsCompleted
	{
		get { return AttachedMission.IsComplete; }
	}

	public bool IsReward
	{
		get { return AttachedMission.IsReward; }
	}

	#endregion Properties

	public static event System.Action<Achievement> OnEarned;

	public void GetReward(System.Action<BaseUI> eventCallback)
	{
		// Only a completed, not yet rewarded achievement opens the popup; otherwise eventCallback
		// is never called.
		if (IsCompleted && !IsReward)
		{
			var popup = UIManager.Get(UIScreens.NodeRewardPopup) as NodeRewardPopup;
			popup.CustomTitle = LocalisationManager.Instance.GetTextByKey("tutorial.reward_popup_title");

			// Every currency other than gems is paid as coins.
			if (CurrencyType == InGameCurrencyType.Gems)
			{
				popup.CustomReward = new GemsReward() { Amount = Reward };
			}
			else
			{
				popup.CustomReward = new CoinsReward() { Amount = Reward };
			}

			// Multicast delegates run in subscription order, so the mission is marked rewarded
			// before the caller's callback runs.
			popup.OnClose += RewardCallBack;
			popup.OnClose += eventCallback;
			popup.Open (false);
		}
	}

	private void RewardCallBack(BaseUI obj)
	{
        // Removing itself first keeps a reused popup from running this handler again.
        obj.OnClose -= RewardCallBack;
        AttachedMission.IsReward = true;

        if (CurrencyType == InGameCurrencyType.Coins)
        {
            DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, Reward, Profile.Instance.Coins, 0, 10, DlogManager.CurrentSceneName);
        }
        else
        {
            DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, Reward, Profile.Instance.Gems, 0, 10, DlogManager.CurrentSceneName);
        }
    }
    public void Reload(bool isAddComplete = true)
	{
		if (isAddComplete)
		{
			AttachedMission.MissionCompleteEvent += HandleMissionCompleteEvent;
			AttachedMission.MissionRewardEvent += HandleMissionRewardEvent;
		}

		DataContainer.LoadData();

		Reward = SingletonMonoBehaviour<TextParserManager>.Instance.GetRewardForAchievementByKey(AttachedMission.DescriptionKey);

		CurrencyType = SingletonMonoBehaviour<TextParserManager>.Instance.GetCurrencyTypeForAchievementByKey(AttachedMission.DescriptionKey);

		AttachedMission.Reload();

		UnsubscribeFromProgressEvent();
		// An unfinished mission resumes from its stored high score when events are wired, or
		// restarts at 0 otherwise.
		if (!IsCompleted)
		{
			if (isAddComplete)
			{
				AttachedMission.MissionCompleteEvent += HandleMissionCompleteEvent;
				AttachedMission.CurrentValue = AttachedMission.MissionHighScore;
			}
			else
			{
				AttachedMission.CurrentValue = 0f;
			}
		}

		if (!IsReward)
		{
			AttachedMission.MissionRewardEvent += HandleMissionRewardEvent;
		}

		// When Profile.FirstOpen(true) returns true, an already completed mission is marked
		// rewarded, so no reward popup is offered for it.
		if (Profile.Instance.FirstOpen(true))
		{
			if (AttachedMission.IsComplete)
			{
				AttachedMission.IsReward = true;
			}
		}
	}

	private void UnsubscribeFromProgressEvent()
	{
		AttachedMission.MissionCompleteEvent -= HandleMissionCompleteEvent;
	}

	private void FireOnEarned()
	{
		if (OnEarned != null)
		{
			OnEarned(this);
		}
	}

	private void HandleMissionRewardEvent(Mission mission, bool isReward = true)
	{
		// Acts only for the attached mission once it is rewarded, then unsubscribes and saves, so
		// it runs at most once per subscription.
		if (mission == AttachedMission && AttachedMission.IsReward)
		{
			if (SingletonMonoBehaviour<MissionManager>.Instance.OnMissionUIEvent != null)
			{
				SingletonMonoBehaviour<MissionManager>.Instance.OnMissionUIEvent();
			}

			AttachedMission.MissionRewardEvent -= HandleMissionRewardEvent;

			DataContainer.AchievementData.Save();
		}
	}

	private void HandleMissionCompleteEvent(Mission mission, bool isReward = true)
	{
		if (mission == AttachedMission && AttachedMission.IsComplete)
		{
			// The stored values include the current run: sessions and available node are each
			// raised by one, and the actor's running time is added to the total.
			DataContainer.AchievementData.TotalSessions = Profile.Instance.TotalRunSessions + 1;
			DataContainer.AchievementData.TotalRunningTime = Profile.Instance.TotalRunningTime + Actor.Instance.RunningTime;
			DataContainer.AchievementData.AvailableNode = Profile.Instance.AvailableNode + 1;
			DataContainer.AchievementData.Save();

			GameCenterManager.Instance.ReportAchievementComplete(this);

			// Unsubscribing here keeps a later completion event from recording the stats again.
			UnsubscribeFromProgressEvent();

			if (SingletonMonoBehaviour<MissionManager>.Instance.OnMissionUIEvent != null)
			{
				SingletonMonoBehaviour<MissionManager>.Instance.OnMissionUIEvent();
			}
			AttachedMission.CachedMissionManager.RecheckCompleteAchievements();

			FireOnEarned();
		}
	}

	public string Description
	{
		get
		{
			if (IsCompleted)
			{
				return LocalisationManager.Instance.GetTextByKey(EarnedDescription);
			}

			return LocalisationManager.Instance.GetTextByKey(PreEarnedDescription);
		}
	}

	public string AchievementID
	{
		// The prefix from BundlePrefixResources is prepended to achievementItemId.
		get { return BundlePrefixAbstract<BundlePrefixResources>.AchievementIDPrefix() + achievementItemId; }
	}

	public int Reward
	{
		get;
		private set;
	}

	public InGameCurrencyType CurrencyType
	{
		get;
		private set;
	}

	public int TotalSessions
	{
		get
		{
			return DataContainer.AchievementData.TotalSessions;
		}
	}

	public float TotalRunningTime
	{
		get
		{
			return DataContainer.AchievementData.TotalRunningTime;
		}
	}

	public int AvailableNode
	{
		get
		{
			return DataContainer.AchievementData.AvailableNode;
		}
	}
}
