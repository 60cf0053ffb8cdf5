/*
 * Stores an achievement's extra statistics and moves its progress in and out of JSON. The
 * statistics live in an AchievementData keyed by the mission id followed by "achievement", so
 * mission 7 uses "7achievement". ParseSerialize writes the object id, target value and completion
 * flag. ParseDeserialize finds the matching achievement in MissionManager and copies every entry
 * into that mission's data.
 */
using MiniJSON;
using UnityEngine;
using System.Collections.Generic;

public class AchievementDataContainer : MissionDataContainer
{
    public static readonly string ACHIEVEMENT_KEY = "achievement";

	#region Fields

	private Achievement achievementComponent;
	private AchievementData achievementData;

	[SerializeField]
	private bool isTask;

	#endregion Fields

	#region Properties

	public Achievement AchievementComponent
	{
		get
		{
			if (achievementComponent == null)
			{
				achievementComponent = GetComponent<Achievement>();
			}

			return achievementComponent;
		}
	}

	public AchievementData AchievementData
	{
		get
		{
			// Reading the data before any load triggers LoadData, which also runs the base load.
			if (achievementData == null)
			{
				LoadData();
			}

			return achievementData;
		}
	}

	#endregion Properties

	public override void LoadData()
	{
		base.LoadData();
		achievementData = new AchievementData(MissionComponent.MissionID + ACHIEVEMENT_KEY);
	}

	public override string ParseSerialize()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();

		dict.Add("ObjectID", MissionData.MissionObjectKey(true));

		// Tasks report their current value, and other achievements report their high score.
		if (isTask)
		{
			dict.Add("TargetValue", MissionComponent.CurrentValue);
		}
		else
		{
			dict.Add("TargetValue", MissionComponent.MissionHighScore);
		}
		dict.Add("Complete", MissionComponent.IsComplete);

		return Json.Serialize(dict);
	}

	public static void ParseDeserialize(string json)
	{
		var dataDictionary = Json.Deserialize<Dictionary<string, object>>(json);
		if (dataDictionary != null && dataDictionary.Count > 0)
		{
			if (dataDictionary.ContainsKey("ObjectID"))
			{
				Achievement achievement = null;

				// Matching tries description keys first and then mission ids as strings; JSON that
				// matches neither, or is empty, changes nothing.
				foreach (Achievement temp in SingletonMonoBehaviour<MissionManager>.Instance.achievements)
				{
					if (temp.AttachedMission.DescriptionKey.Equals(dataDictionary["ObjectID"].ToString()))
					{
						achievement = temp;
						break;
					}
				}

				if (achievement != null)
				{
					SetMissionData(achievement.AttachedMission, dataDictionary);
				}
				else
				{
					Achievement curAchievement = null;

					foreach (Achievement temp in SingletonMonoBehaviour<MissionManager>.Instance.achievements)
					{
						if (temp.AttachedMission.MissionID.ToString().Equals(dataDictionary["ObjectID"].ToString()))
						{
							curAchievement = temp;
							break;
						}
					}

					if (curAchievement != null)
					{
						SetMissionData(curAchievement.AttachedMission, dataDictionary);
					}
				}
			}
		}
	}

	private static void SetMissionData(Mission m, Dictionary<string, object> dict)
	{
		foreach (KeyValuePair<string, object> item in dict)
		{
			// Existing keys are overwritten and new ones added, and the data is saved once after
			// the loop.
			if(m.DataContainer.MissionData.ContainsKey(item.Key))
			{
				m.DataContainer.MissionData[item.Key] = item.Value;
			}
			else
			{
				m.DataContainer.MissionData.Add(item.Key, item.Value);
			}

			if(item.Key.Equals("TargetValue") || item.Value.Equals("HighScore"))
			{
				// Convert.ToInt32 rounds a fractional value to the nearest integer with ties to
				// even, so 12.5 becomes 12.
				m.DataContainer.MissionData.HighScore = System.Convert.ToInt32(item.Value);
			}
		}
		m.DataContainer.MissionData.Save();
	}
}
