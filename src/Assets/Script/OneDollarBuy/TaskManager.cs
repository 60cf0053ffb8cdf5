/*
 * Manages three task slots. It picks each slot's mission, rolls its difficulty, and tracks refresh
 * counts, unlock flags and the number of completed tasks, saving all of this through
 * CustomPlayerPrefs. List settings such as level thresholds and refresh and unlock prices come
 * from a key/value CSV that is loaded lazily from Resources and split on '-'. The lazy singleton
 * runs InitTask once, which restores saved mission IDs or rolls new ones through MissionManager,
 * then restores the task level and parses the thresholds. OnTaskUpdateEvent fires after a refresh
 * so listeners can redraw one slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class TaskManager {

    const string Task_Unlock_key = "Task_Unlock_key";
    /// <summary>
    /// Per-slot keys get the slot index appended, so slot 2 stores its mission ID under Task_Id_2,
    /// its refresh count under Task_Update_2 and its unlock flag under Task_Unlock_2.
    /// </summary>
    const string Task_Id_Key = "Task_Id_";
    const string Task_Unlock_Key = "Task_Unlock_";
    const string Task_Update_Key = "Task_Update_";
    const string Task_Level_Key = "Task_Level";
    const string Task_Num_Key = "Task_Num";

    /// <summary>
    /// Number of task slots; it sizes taskMissions and taskUpdateNum, so valid slot indexes are 0
    /// to 2.
    /// </summary>
    const int taskNum = 3;

   int completedTaskNum = 0; 

    /// <summary>
    /// Per-slot refresh count, used as an index into TaskUpdatePrice and capped at its last entry
    /// by TaskUpdate.
    /// </summary>
    int[] taskUpdateNum;
    /// <summary>
    /// Completed-task thresholds from the task.level entry; CompletedTask takes the first threshold
    /// above the completed count as the level.
    /// </summary>
    int[] taskLevelNum;
    //等级的任务是否达到条件

    string[] taskUpdatePrice;

    public TaskMission[] taskMissions;

    int taskLevel = 0;

    string[] taskUnlockPrice;

    public static Action<int> OnTaskUpdateEvent = null;
    /// <summary>
    /// Every assignment is written to prefs, including both writes that CompletedTask can make in
    /// one call.
    /// </summary>
    public int TaskLevel
    {
        get
        {
            return taskLevel;
        }
        set
        {
            taskLevel = value;
            CustomPlayerPrefs.SetInt(Task_Level_Key, taskLevel, true);
        }
    }

    private string[] TaskUnlockPrice
    {
        get
        {
            if (taskUnlockPrice == null)
            {
                string tempPrice = GetTaskData("task.unlock");
                if(tempPrice!=null)
                taskUnlockPrice = tempPrice.Split(ln);
            }
            return taskUnlockPrice;
        }
    }


    /// <summary>
    /// Separator for list-valued CSV entries, e.g. a value such as 3-8-15.
    /// </summary>
    char ln = '-';

    /// <summary>
    /// Two weights summing to 100. GetRansLevel returns 0 for rolls 0 to 30, so the level shift it
    /// guards happens in 31 of 100 cases.
    /// </summary>
    int[] ran1 = new int[] { 30, 70 };

    /// <summary>
    /// Weights for stepping down (0), staying (1) and stepping up (2) from a middle level.
    /// </summary>
    int[] ran2 = new int[] { 15, 70, 15 };

    /// <summary>
    /// One row per adjusted task level, covering levels 0 to 8, with weights for difficulties 0 to
    /// 6; the chosen column becomes the task difficulty and the index into the mission's TaskDatas.
    /// </summary>
    int[][] ran3 = new int[][]{
        new int[]{60,30,10,0,0,0,0},
        new int[]{30,45,20,4,0,0,1},
        new int[]{10,20,40,25,3,0,2},
        new int[]{5,15,35,31,10,2,3},
        new int[]{0,5,30,36,20,5,4},
        new int[]{0,5,23,40,22,5,5},
        new int[]{0,0,15,38,30,10,7},
        new int[]{0,0,10,25,40,16,9},
        new int[]{0,0,5,30,35,20,10}
    };


    #region //单例
    static TaskManager instance;
    public static TaskManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TaskManager();

                // InitTask runs only on first access, inside the getter, so the slots are filled
                // as soon as anything touches Instance.
                instance.InitTask();
            }
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// Slots are filled before the saved level and thresholds load, so a mission rolled here sees
    /// taskLevel at 0 and takes the level-0 branch of GetRansTask, which does not read
    /// taskLevelNum.
    /// </summary>
    void InitTask()
    {
        completedTaskNum = CustomPlayerPrefs.GetInt(Task_Num_Key, completedTaskNum);

        taskMissions= new TaskMission[taskNum];

        taskUpdateNum = new int[taskNum];

        for (int i = 0; i < taskNum; i++)
        {
            taskMissions[i] = GetTaskMissionByIndex(i);
            taskUpdateNum[i] = GetTaskUpdateNum(i);
        }

        taskLevel= CustomPlayerPrefs.GetInt(Task_Level_Key, 0);

        InitTaskLevel();
    }

    void InitTaskLevel()
    {
        if (taskLevelNum == null)
        {
            string numDatas = GetTaskData("task.level");

            if (numDatas != null)
            {
                // A missing task.level key gives "0" from GetTaskData, which yields a single
                // threshold of 0; non-numeric parts make int.Parse throw.
                string[] nums = numDatas.Split(ln);

                int numsCount = nums.Length;

                taskLevelNum = new int[numsCount];

                for (int i = 0; i < numsCount; i++)
                {
                    taskLevelNum[i] = int.Parse(nums[i]);
                }
            }
        }
    }

    // Returns the refresh price for the task at the given index
    public string GetTaskUpdatePrice(int index)
    {
        // The slot's refresh count picks the price, so each refresh moves on to the next price
        // until the last one repeats.
        return TaskUpdatePrice[taskUpdateNum[index]];
    }

    public string[] TaskUpdatePrice
    {
        get
        {
            if (taskUpdatePrice == null)
            {
                // A missing key gives "0", so the list is then just {"0"}.
                string tempPrice = GetTaskData("task.update").Trim();
                taskUpdatePrice = tempPrice.Split(ln);
            }
            return taskUpdatePrice;
        }
    }

    // Completed a task, add it to the current number of quests completed
    public void CompletedTask()
    {
        completedTaskNum++;  
        // Defaults to the top level for when the count has passed every threshold. With thresholds
        // 3-8-15 and 5 completed, the level is 1 because 8 is the first threshold above 5; with 20
        // completed it stays at 2.
        TaskLevel = Mathf.Max(0, taskLevelNum.Length - 1);

        for (int i = 0, length = taskLevelNum.Length; i < length; i++)
        {
            if (completedTaskNum < taskLevelNum[i])
            {
                TaskLevel = i;
                break;
            }
        }
        CustomPlayerPrefs.SetInt(Task_Num_Key, completedTaskNum, true);
    }

    //return CompletedTaskNum
    public int CompletedTaskNum
    {
        get
        {
            return completedTaskNum;
        }
    }

    //Task Refresh
    public void TaskUpdate(int index ,bool isClear=false)
    {
        if (isClear)
        {
            taskUpdateNum[index]=0;
        }
        else
        {
            // With three prices the count goes 0, 1, 2, 2 and so on; isClear returns it to the
            // first price.
            taskUpdateNum[index] = Mathf.Min(taskUpdateNum[index] + 1, TaskUpdatePrice.Length - 1);
        }

        CustomPlayerPrefs.SetInt(Task_Update_Key + index, taskUpdateNum[index], true);
        // Listeners get the slot index after the new count has been saved.
        if (OnTaskUpdateEvent != null)
        {
            OnTaskUpdateEvent(index);
        }
    }

    /// <summary>
    /// Gets the task update number by index.
    /// </summary>
    /// <returns>The task update number.</returns>
    /// <param name="index">Index.</param>
    public int GetTaskUpdateNum(int index)
    {
        return CustomPlayerPrefs.GetInt(Task_Update_Key + index, 0);
    }

    /// <summary>
    /// Gets the task mission by index.
    /// </summary>
    /// <returns>The task mission by index.</returns>
    /// <param name="index">Index.</param>
    public TaskMission GetTaskMissionByIndex(int index, bool isUpdateTask = false)
    {
        // The cached mission is returned unless the slot is empty or a reroll is forced.
        if (taskMissions[index] == null || isUpdateTask)
        {
            string taskMissionKey = Task_Id_Key + index;
            int MissionId = CustomPlayerPrefs.GetInt(taskMissionKey, 0);
            // Looks up the saved mission ID, which is 0 when none was saved; a failed lookup falls
            // through to a new roll.
            taskMissions[index] = SingletonMonoBehaviour<MissionManager>.Instance.GetTaskMissionByID(MissionId);

            if (taskMissions[index] == null || isUpdateTask)
            {
                // The IDs of all filled slots, including the one being replaced, go to
                // MissionManager's random pick.
                List<int> tempIds=GetTasksId();
                taskMissions[index] = GetRansTask(tempIds,index);

                CustomPlayerPrefs.SetInt(taskMissionKey, taskMissions[index].Missiondata.AttachedMission.MissionID, false);
            }
            return taskMissions[index];
        }
        else
        {
            return taskMissions[index];
        }

    }

    private TaskMission GetRansTask(List<int> missionIds = null,int index=0)
    {
        TaskMission tempTask = SingletonMonoBehaviour<MissionManager>.Instance.GetTaskMissionByRand(missionIds);

        // The current level is nudged before difficulty is rolled. At level 0 there is a 31%
        // chance of moving to 1, at the top level the same chance of moving one lower, and in
        // between roughly 15% down and 15% up through ran2.
        int _taskLevel = taskLevel;

        if (taskLevel == 0)
        {
            if (GetRansLevel(ran1) == 0)
            {
                _taskLevel = 1;
            }
        }
        else if (taskLevel == taskLevelNum.Length - 1)
        {
            if (GetRansLevel(ran1) == 0)
            {
                _taskLevel = taskLevel - 1;
            }
        }
        else
        {
            int tempLv = GetRansLevel(ran2);
            if (tempLv == 0)
            {
                _taskLevel--;
            }else if (tempLv == 2)
            {
                _taskLevel++;
            }
        }

        // Example: with level 2 kept, a roll of 50 on row {10,20,40,...} gives running totals 10,
        // 30, 70, so the difficulty is 2.
        _taskLevel = GetRansLevel(ran3[_taskLevel]);
        if (tempTask.TaskDatas != null)
        {
            // When the mission has per-difficulty data, its single target value is replaced with
            // the entry for the rolled difficulty.
            List<float> temp = new List<float>() { tempTask.TaskDatas[_taskLevel] };
            tempTask.Missiondata.AttachedMission.TargetValues = temp;
        }
        tempTask.TaskDifficulty = _taskLevel;

        // Progress is reset and the mission data is saved under its ID string, so the new target
        // persists.
        tempTask.Missiondata.AttachedMission.ResetMissionTask(false);
        tempTask.Missiondata.AttachedMission.DataContainer.MissionData.Save(tempTask.Missiondata.AttachedMission.MissionID.ToString());

        return tempTask;
    }

    private int GetRansLevel(int[] randData)
    {
        // The int overload yields 0 to 99, so a row summing to 100 returns inside the loop.
        float r = UnityEngine.Random.Range(0, 100);

        float tempTotal = 0;

        for(int i = 0; i < randData.Length; i++)
        {
            tempTotal += randData[i];
            // The nonzero check stops a leading zero weight from matching a roll of 0.
            if(tempTotal>=r && tempTotal != 0)
            {
                return i;
            }
        }

        return 0;
    }

    //unlock a task
    public void UnLockTask(int index)
    {
        CustomPlayerPrefs.SetBool(Task_Unlock_Key + index, true, true);
    }

    //Whether have unlocked this task
    public bool HasUnlock(int index)
    {
        return CustomPlayerPrefs.GetBool(Task_Unlock_Key + index);
    }

    private Dictionary<string, string> taskDatas;
    private Dictionary<string, string> TaskDatas
    {
        get
        {
            if (taskDatas == null)
            {
                taskDatas = new Dictionary<string, string>();
                // Loaded once and cached; with no asset the dictionary stays empty and every
                // lookup falls back to "0".
                TextAsset csv = Resources.Load("CSVData/Missions&Achievements/TasksData") as TextAsset;
                if (csv != null && csv.text != null)
                {
                    string[,] grid = CSVReader.SplitCsvGrid(csv.text);
                    for (int i = 0; i < grid.GetUpperBound(1); i++)
                    {
                        // The first grid index is the column: column 0 holds the key and column 1
                        // the value. Blank keys are skipped, and a repeated key makes Add throw.
                        string curKey = grid[0, i];
                        if (!string.IsNullOrEmpty(curKey))
                        {
                            string curValue = grid[1, i];
                            taskDatas.Add(curKey, curValue);
                        }
                    }
                }
            }
            return taskDatas;
        }
    }

    internal string GetTaskData(string desc)
    {
        // Missing keys return "0" rather than null.
        if (TaskDatas.ContainsKey(desc))
            return TaskDatas[desc];
        else
            return "0";
    }

    internal string GetUnLockPrice(int index)
    {
        if (TaskUnlockPrice != null)
            return TaskUnlockPrice[index];
        else
            return "0";
    }

    internal int TaskReplace(int missionId)
    {
        int replacement = -1;

        // If more than one slot holds the ID, the last one found is the one rerolled.
        for (int i = 0, taskLenth = taskMissions.Length; i < taskLenth; i++)
        {
            if (taskMissions[i] != null)
            {
                if (taskMissions[i].Missiondata.AttachedMission.MissionID == missionId)
                {
                    replacement = i;
                }
            }
        }
        if (replacement != -1)
        {
            GetTaskMissionByIndex(replacement, true);
        }
        // Returns the rerolled slot index, or -1 when no slot holds the mission.
        return replacement;
    }

    private List<int> GetTasksId()
    {
        List<int> tempIds = new List<int>();
        for (int i = 0 , taskLenth = taskMissions.Length; i < taskLenth; i ++)
        {
           
            if (taskMissions[i] != null)
            {
                tempIds.Add(taskMissions[i].Missiondata.AttachedMission.MissionID);
            }
        }

        return tempIds;
    }

    public string GetFinalMissionDesc(TaskMission task)
    {
        if (null != task)
        {
            Mission mission = task.Missiondata.AttachedMission;
            if (null != mission)
            {
                // The localized description is shown in white, with %tag_target% replaced by the
                // mission's TargetMaxValue in green; a null task or mission gives an empty string.
                string curText = "<color=\"#FFFFFFFF\">" + LocalisationManager.Instance.GetTextByKey(mission.Description) + "</color>";
                curText = curText.Replace("%tag_target%", "<color=\"#64B804FF\">" + mission.TargetMaxValue.FloatToString() + "</color>");
                return curText;
            }
        }
        return string.Empty;
    }
}
