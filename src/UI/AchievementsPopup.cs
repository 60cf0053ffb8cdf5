using System.Collections.Generic;
using UnityEngine;

// The achievements screen of the map's Achievements button: a row per achievement of MissionManager, filled as
// GUIAchievementControlNew fills its cells; a completed achievement whose reward is not taken shows Get, which gives it.
public class AchievementsPopup : BaseUI
{
	[SerializeField]
	private GameObject buttonClose;
	[SerializeField]
	private Transform content;
	[SerializeField]
	private GUIAchievementEntryNew template;

	private readonly List<GUIAchievementEntryNew> rows = new List<GUIAchievementEntryNew>();

	void Start()
	{
		UIEventListener.Get(buttonClose).onClick += CloseUI;
	}

	public override void UpdateUI()
	{
		Achievement[] achievements = MissionManager.Instance.achievements;
		for (int i = 0; i < achievements.Length; i++)
		{
			if (i == rows.Count)
			{
				rows.Add(Instantiate(template, content));
			}
			Achievement achievement = achievements[i];
			GUIAchievementEntryNew row = rows[i];
			row.gameObject.SetActive(true);
			string title = achievement.Description.Replace("%tag_target%", achievement.AttachedMission.TargetValues[0].FloatToString());
			row.Initialize(LocalisationManager.Instance.GetTextByKey(achievement.AttachedMission.DescriptionKey + ".Title"), title, achievement.Reward, achievement.CurrencyType, achievement.IsCompleted);
			GameObject getButton = row.transform.Find("GetButton").gameObject;
			getButton.SetActive(achievement.IsCompleted && !achievement.IsReward);
			UIEventListener.Get(getButton).onClick = (GameObject go) => achievement.GetReward(OnRewardClosed);
		}
		for (int i = achievements.Length; i < rows.Count; i++)
		{
			rows[i].gameObject.SetActive(false);
		}
	}

	private void OnRewardClosed(BaseUI popup)
	{
		popup.OnClose -= OnRewardClosed;
		UpdateUI();
	}

	private void CloseUI(GameObject go)
	{
		CloseAndNoOpenPreWind(true);
	}
}
