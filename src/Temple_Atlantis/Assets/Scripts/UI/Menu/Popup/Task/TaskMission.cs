/*
 * Wraps an Achievement component as a task with per-difficulty targets and rewards. Reload reads a
 * dash-separated config string for the mission. The first half of the string gives the target
 * values and the second half the reward strings. The mission's target becomes the entry for the
 * difficulty stored in player prefs. InitTaskMissionData resets and saves the mission's progress
 * and can ask TaskManager to replace the task.
 */
using UnityEngine;
using System.Collections.Generic;
using DbMissions;

public class TaskMission : MonoBehaviour
{
	public bool unLock = false;
	//任务ID
	private string missionId;
	//任务目标集合
	private int [] taskDatas;
	//任务难度
	private int taskDifficulty;
	//任务完成奖励描述
	private string [] taskTargetReward;

	private Achievement missionData;

	public int [] TaskDatas {
		get {
			return taskDatas;
		}

	}

	public string TaskTargetReward {
		get {
			// The reward is indexed by the current difficulty, so Reload must have filled the
			// array first.
			return taskTargetReward [TaskDifficulty];
		}
	
	}

	public int TaskDifficulty {
		get {
			// Difficulty is re-read from prefs on every access, keyed by the mission's description
			// id.
			return taskDifficulty = CustomPlayerPrefs.GetInt (Missiondata.AttachedMission.DescriptionID);
		}
	
		set {
			taskDifficulty = value;
			CustomPlayerPrefs.SetInt (Missiondata.AttachedMission.DescriptionID, taskDifficulty, true);
		}
	}

	public Achievement Missiondata {
		get {
			if (missionData == null) {
				missionData = GetComponent<Achievement> ();
			}

			return missionData;
		}
	}
	public void Reload(){
		Missiondata.Reload (false);
		string str = TaskManager.Instance.GetTaskData (Missiondata.AttachedMission.DescriptionID);
		if (str == null) {
			Debug.LogError ("------------ 任务数据配置错误 : " + missionData.AttachedMission.DescriptionID);
		} else {
			// For "10-20-100-200", len is 2: the targets are 10 and 20 and the rewards are "100"
			// and "200". With an odd count, the last piece is ignored.
			string [] strs = str.Split ('-');
			int len = strs.Length / 2;
			taskDatas = new int[len];
			taskTargetReward = new string[len];
			for (int i = 0; i < len; i++) {
				
				taskDatas [i] = int. Parse (strs [i]);
				taskTargetReward [i] = strs [i + len];
				
			}

		}
		// The mission's single target is the config value for the current difficulty.
		Missiondata.AttachedMission.TargetValues = new List<float >() { TaskDatas [TaskDifficulty] };
    }

    public void InitTaskMissionData(bool isNeedUpdateTask = true){
		Missiondata.AttachedMission.ResetMissionTask (false);
		// Progress is saved under the mission id right after the reset.
		Missiondata.AttachedMission.DataContainer.MissionData.Save(Missiondata.AttachedMission.MissionID.ToString());
       

        if (isNeedUpdateTask){
            // TaskReplace returns -1 when there is no slot to update.
            int tmIndex = TaskManager.Instance.TaskReplace(missionData.AttachedMission.MissionID);
            if(tmIndex!=-1)
                TaskManager.Instance.TaskUpdate(tmIndex,true);
        }
	}
}
