/*
 * Shows one day's tile in a daily-reward strip. The tile switches among default, today and
 * completed looks, which set the panel colours, checkmark, icon alpha and label colour, and it
 * titles itself "today" or with its day number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serialized data for one reward: the sprite name, the reward type and the amount shown on the
/// tile.
/// </summary>
[Serializable]
public class RewardInfo
{
	public string iconName;
	public DailyRewardType type;
	public int amount;
}

public class GUIDailyReward : MonoBehaviour
{
	[SerializeField] private UITweenScale tweenScale;
	[SerializeField] private Text title;
	[SerializeField] private Text todayTitle;
	[SerializeField] private Color defaultTitleColor;
	[SerializeField] private Image checkMark;
	[SerializeField] private GUICustomizablePanel panel;

	[SerializeField] private Color topColorCompleted;
	[SerializeField] private Color bottomColorCompleted;

	[SerializeField] private Color topColorCurrent;
	[SerializeField] private Color bottomColorCurrent;

	[SerializeField] private Color topColorDefault;
	[SerializeField] private Color bottomColorDefault;

	[SerializeField] private Text rewardLabel;
	[SerializeField] private Color activeRewadLabelColor;
	[SerializeField] private Color defaultRewardLabelColor;

	[SerializeField] private int dayNumber;
	    
	[SerializeField] private Image rewardIcon;

	[SerializeField] private GUIBounceControl todayBounce;

	private DailyRewardState rewardState;
	
	private string TODAY_KEY = "gui.daily.today";
	private string DAY_KEY = "gui.daily.day";


	/// <summary>
	/// The setter does work only when the state actually changes. Because the field starts as
	/// NoState, the first call to any Set method always applies its visuals.
	/// </summary>
	private DailyRewardState RewardState
	{
		get { return rewardState; }
		set
		{
			if (rewardState != value)
			{
				rewardState = value;

				switch (rewardState)
				{
					case DailyRewardState.DefaultState:
						checkMark.gameObject.SetActive(false);

						panel.BottomPanelColor = bottomColorDefault;
						panel.TopPanelColor = topColorDefault;
						// The middle panel reuses the top colour in every state.
						panel.MiddlePanelColor = topColorDefault;

						rewardIcon.color = Color.white;
						rewardLabel.color = defaultRewardLabelColor;
						break;
					case DailyRewardState.TodayState:
						checkMark.gameObject.SetActive(false);

						panel.BottomPanelColor = bottomColorCurrent;
						panel.TopPanelColor = topColorCurrent;
						panel.MiddlePanelColor = topColorCurrent;

						rewardIcon.color = Color.white;
						rewardLabel.color = activeRewadLabelColor;

						if (todayBounce != null)
						{
							// Stops the bounce, resetting it, and plays it again, so the animation
							// starts over each time the tile becomes today.
							todayBounce.Stop(true);
							todayBounce.Play();
						}

						break;
					case DailyRewardState.CompleteState:
						checkMark.gameObject.SetActive(true);

						panel.BottomPanelColor = bottomColorCompleted;
						panel.TopPanelColor = topColorCompleted;
						panel.MiddlePanelColor = topColorCompleted;

						// Completed tiles draw the icon at half opacity.
						rewardIcon.color = new Color(1f, 1f, 1f, 0.5f);

						rewardLabel.color = activeRewadLabelColor;
						break;
					default:
						CustomDebug.LogError("IMPOSIBLE DAYLI REWAR STATE!");
						break;
				}

				// Panel colours are applied only here, after all three have been assigned.
				panel.UpdatePanel();

				SetTitle();
			}
		}
	}

	public void SetTodayState()
	{
		RewardState = DailyRewardState.TodayState;
	}

	public void SetCompletedState()
	{
		RewardState = DailyRewardState.CompleteState;
	}

	public void SetDefaultState()
	{
		RewardState = DailyRewardState.DefaultState;
	}

	private void SetTitle()
	{
		// The tile counts as today when its day number is one more than the bonus level already
		// reached. Example: at level 2, the tile for day 3 shows the today title.
		if (dayNumber == SingletonMonoBehaviour<DailyBonusManager>.Instance.DailyBonusLevel + 1)
		{
			title.gameObject.SetActive(false);
			todayTitle.gameObject.SetActive(true);

			tweenScale.enabled = true;
			todayTitle.color = topColorCurrent;
			todayTitle.text = LocalisationManager.Instance.GetTextByKey(TODAY_KEY);
		}else
		{
			title.gameObject.SetActive(true);
			todayTitle.gameObject.SetActive(false);

			tweenScale.enabled = false;
			title.color = defaultTitleColor;				

			string str = LocalisationManager.Instance.GetTextByKey(DAY_KEY);
			// The localised day string uses "&" as the placeholder for the day number.
			str = str.Replace("&", dayNumber.ToString());

			title.text = str;
		}
	}

	public void SetRewardInfo(RewardInfo rewardInfo)
	{
		rewardIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, rewardInfo.iconName);
		// Coins and gems show the bare amount; every other reward type shows the amount with an
		// "X" prefix, such as "X3".
		if (rewardInfo.type == DailyRewardType.Coins || rewardInfo.type == DailyRewardType.Gems)
			rewardLabel.text = rewardInfo.amount.ToString();
		else rewardLabel.text = "X"+(rewardInfo.amount);
	}
	
	/// <summary>
	/// NoState is the default value, which the Set methods never assign.
	/// </summary>
	private enum DailyRewardState
	{
		NoState,
		DefaultState,
		TodayState,
		CompleteState
	}
}
