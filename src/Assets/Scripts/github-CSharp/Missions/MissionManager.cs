/*
 * Keeps the map's missions in step with the player profile, routes gameplay events to whichever
 * missions should hear them, and saves and loads mission and achievement state as strings. OnLoad
 * first pairs each node Transform with its Mission component, then reloads the missions and
 * selects the current one, so that call order matters. When the profile's current node changes,
 * SetupMissionSet swaps the current mission, and the CurrentMission setter moves the star
 * subscription from the old mission to the new one. Stars earned on the current mission are
 * written to the profile, may unlock the next node and raise a static event. Many steps do nothing
 * until the profile's first-launch state has passed a given stage.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;

public class MissionManager : SingletonMonoBehaviour<MissionManager>
{
    private const int MISSION_PER_NODE = 1;
    /// <summary>
    /// The star count that counts as a fully finished node; EarnedAllStarsForCurrentMission and
    /// CheckCurrentNode compare against it for exact equality.
    /// </summary>
    public static int STARS_PER_NODE = 3;

    /// <summary>
    /// The order matters: position i here is the node index used by MissionByNodeIndex and returned
    /// by GetMissionIndex.
    /// </summary>
    [SerializeField]
    private Transform[] nodes;
    [SerializeField]
    private Transform firstLaunchNode;
    [SerializeField]
    private Mission currentMission;
    public Achievement[] achievements;
    public System.Action OnMissionUIEvent;
    [SerializeField]
    private string[] zoneSkipPriceTierKeys;
    [SerializeField]
    public TaskMission[] taskMission;

    public static event System.Action CurrentMissionsListChangedEvent;
    public static event System.Action MissionCompleteEvent;
    public static event System.Action OnMissionEarnStarEvent;

    #region Attributes
    /// <summary>
    /// Filled by BuildMissionsForNodes, and only for nodes that carry a Mission component.
    /// </summary>
    private Dictionary<Transform, Mission> missionsForNodes = new Dictionary<Transform, Mission>();
    private List<Mission> allMissions = new List<Mission>();

    private bool isMissionProgressionLocked = false;

    private Profile cachedProfile;
    private LeaderboardManager cachedLeaderboard;
    private GUIMapLevelsControllerNew cachedMapController;

    [SerializeField]
    private float easierCoof = 0.8f;
    #endregion

    #region Property;
    /// <summary>
    /// Looks up the singleton on first use and reuses it afterwards; CachedLeaderboard and
    /// CachedMapController follow the same pattern.
    /// </summary>
    private Profile CachedProfile
    {
        get
        {
            if (cachedProfile == null)
            {
                cachedProfile = Profile.Instance;
            }

            return cachedProfile;
        }
    }
    private LeaderboardManager CachedLeaderboard
    {
        get
        {
            if (cachedLeaderboard == null)
            {
                cachedLeaderboard = LeaderboardManager.Instance;
            }

            return cachedLeaderboard;
        }
    }
    private GUIMapLevelsControllerNew CachedMapController
    {
        get
        {
            if (cachedMapController == null)
            {
                cachedMapController = GUIMapLevelsControllerNew.Instance;
            }

            return cachedMapController;
        }
    }
    public bool IsMissionProgressionLocked
    {
        get { return isMissionProgressionLocked; }
        set
        {
            isMissionProgressionLocked = value;
        }
    }
    public List<Mission> AllMissions { get { return allMissions; } }
    /// <summary>
    /// Reads CurrentMission without a null check, so a current mission must already be set.
    /// </summary>
    public bool IsAllSessionMissionsCompleted { get { return this.CurrentMission.IsComplete; } }
    public Transform FirstLaunchNode { get { return firstLaunchNode; } }
    /// <summary>
    /// Returns the value TextParserManager gives for the serialized easierCoof, not the field
    /// itself.
    /// </summary>
    public float CachedEasierCoof { get { return TextParserManager.Instance.GetMissionEasierCoofByKey(easierCoof); } }
    public Transform[] Nodes { get { return nodes; } }
    public Dictionary<Transform, Mission> MissionsForNodes { get { return missionsForNodes; } }
    /// <summary>
    /// Exactly STARS_PER_NODE is required; with the default of 3, a mission at 2 stars gives false.
    /// </summary>
    public bool EarnedAllStarsForCurrentMission { get { return CurrentMission != null && CurrentMission.CurrentEarnStars == STARS_PER_NODE; } }
    public Mission CurrentMission
    {
        get
        {
            return currentMission;
        }
        // The setter ignores any assignment before first launch reaches PROGRESS_UNLOCKED_1_NODE.
        // It clears the outgoing mission's failure count and unhooks its star handler, so stars
        // from a mission that is no longer current don't reach the profile.
        set
        {
            if ((int)CachedProfile.FirstLaunchState < (int)FirstLaunchStates.PROGRESS_UNLOCKED_1_NODE)
            {
                return;
            }

            if (currentMission != null)
            {
                currentMission.MissionFailedTimes = 0;

                currentMission.OnMissionEarnStarEvent -= this.UpdateAfterEarnStarMision;
            }

            currentMission = value;

            if (currentMission != null)
            {
                currentMission.OnMissionEarnStarEvent += this.UpdateAfterEarnStarMision;
            }

            currentMission.BecomeAvailable();
        }
    }

    /// <summary>
    /// Stars are recorded against the profile's CurrentNode, not looked up from the mission, so
    /// this only acts when the sender is the current mission.
    /// </summary>
    public void UpdateAfterEarnStarMision(Mission mission, int stars)
    {
        if (mission != null && mission == CurrentMission)
        {
            CachedProfile.SetNodeCompletedStarsForNodeNumber(stars, CachedProfile.CurrentNode);
            MissionEarnStar();
        }
    }

    public PriceTierManager.PriceTier MissionSkipPrice
    {
        get
        {
            // Zone numbers start at 1; zone 2 reads zoneSkipPriceTierKeys[1].
            int zoneNumber = CachedMapController.CurrentSelectedEntry.ZoneNumber;
            return TextParserManager.Instance.GetPriceTierByKey(this.zoneSkipPriceTierKeys[zoneNumber - 1]);
        }
    }

    #endregion Property;

    #region Access

    #region Level Chore Methods
    /// <summary>
    /// BuildMissionsForNodes has to run first, because LoadMissions walks allMissions and
    /// SetupMissionSet reads missionsForNodes.
    /// </summary>
    public void OnLoad()
    {
        this.BuildMissionsForNodes();
        this.LoadMissions();
        this.SetupMissionSet();
        this.LoadAchievements();
        this.LoadTaskAchievements();
        this.UpdateMissionsProgress();
        CachedProfile.MapData.UpdateMapProgress();
        Profile.Instance.FirstOpen(false);
    }

    /// <summary>
    /// These hooks keep the current mission in step with node changes, reset progress on game
    /// reset, and reset an active challenge when the map opens.
    /// </summary>
    void OnEnable()
    {
        Profile.OnCurrentNodeChanged += this.SetupMissionSet;
        GameStateMachine.GameResetEvent += this.UpdateMissionsProgress;
        GUIMapLevelsControllerNew.OnMapOpen += this.OnMapOpen;
    }

    void OnDisable()
    {
        Profile.OnCurrentNodeChanged -= this.SetupMissionSet;
        GameStateMachine.GameResetEvent -= this.UpdateMissionsProgress;
        GUIMapLevelsControllerNew.OnMapOpen -= this.OnMapOpen;
    }

    void Start()
    {
        CheckAchievementsIds();
    }

    /// <summary>
    /// Runs on every profile node change; it hides the previous mission's GameObject, shows the new
    /// one, and assigns it through the setter so the star subscription moves as well.
    /// </summary>
    public void SetupMissionSet()
    {
        if ((int)CachedProfile.FirstLaunchState < (int)FirstLaunchStates.PROGRESS_UNLOCKED_1_NODE)
        {
            return;
        }

        if (CurrentMission != null)
        {
            currentMission.gameObject.SetActive(false);
        }

        // The profile's CurrentNode is treated as one-based: node 3 picks index 2, and node 0 is
        // raised to index 0.
        Mission mission = MissionByNodeIndex(Mathf.Max(0, CachedProfile.CurrentNode - 1));
        mission.gameObject.SetActive(true);
        CurrentMission = mission;

        if (CurrentMissionsListChangedEvent != null)
        {
            CurrentMissionsListChangedEvent();
        }
    }

    public void LogEvent(MissionEventType type)
    {
        this.LogEvent(type, 1);
    }

    public void LogEvent(MissionEventType type, float value)
    {
        this.LogEvent(type, value, MissionEventKey.None);
    }

    public void LogEvent(MissionEventType type, MissionEventKey component)
    {
        this.LogEvent(type, 1, component);
    }

    /// <summary>
    /// The current mission or challenge only receives the event while the game state is IsRunning,
    /// and endless mode sends it to neither. Achievements and task missions get the event in every
    /// state.
    /// </summary>
    public void LogEvent(MissionEventType type, float value, MissionEventKey component)
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            switch (GameModeManager.Instance.gameMode)
            {
                case GameModeManager.GameMode.mark:
                    CurrentMission.LogEvent(type, value, component);
                    break;
                case GameModeManager.GameMode.endless:
                    break;
                case GameModeManager.GameMode.challenge:
                    ChallengeManager.Instance.LogEvent(type, value, component);
                    break;
                default:
                    break;
            }
        }

        //按成就进行累积
        foreach (Achievement achievement in achievements)
        {
            if (achievement.IsCompleted == false)
            {
                //regardless of completion, log events to achievements
                achievement.AttachedMission.LogEvent(type, value, component);
            }
        }
        //按任务进行累积
        foreach (TaskMission _missionData in TaskManager.Instance.taskMissions)
        {
            if (_missionData != null && !_missionData.Missiondata.IsCompleted)
            {
                _missionData.Missiondata.AttachedMission.LogEvent(type, value, component);
            }
        }
    }

    /// <summary>
    /// Fires a Collect AllAchievements event only when every achievement still open is itself one
    /// that tracks AllAchievements; the loop stops at the first open achievement of any other kind.
    /// </summary>
    public void RecheckCompleteAchievements()
    {
        bool shouldCollectAllAchievement = true;
        foreach (Achievement achievement in achievements)
        {
            if (achievement.IsCompleted == false && !achievement.AttachedMission.ComponentTypes.Contains(MissionEventKey.AllAchievements))
            {
                shouldCollectAllAchievement = false;
                break;
            }
        }


        if (shouldCollectAllAchievement)
        {
            this.LogEvent(MissionEventType.Collect, 1, MissionEventKey.AllAchievements);
        }
    }

    /// <summary>
    /// List.Find returns null when no mission has the id.
    /// </summary>
    public Mission GetMissionByID(int id)
    {
        return allMissions.Find((m) => { return m.MissionID == id; });
    }

    /// <summary>
    /// Linear scan of taskMission; returns null when nothing matches.
    /// </summary>
    internal TaskMission GetTaskMissionByID(int missionId)
    {
        foreach (var item in taskMission)
        {
            if (item.Missiondata.AttachedMission.MissionID == missionId)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// 随机任务列表
    /// </summary>
    /// <param name="missionIds"></param>
    /// <returns></returns>
    internal TaskMission GetTaskMissionByRand(List<int> missionIds = null)
    {
        int taskCounts = taskMission.Length;
        int index = Random.Range(0, taskCounts);
        var result = taskMission[index];

        if (missionIds == null)
            return result;

        taskCounts = missionIds.Count;
        bool repeated = false;
        for (int i = 0; i < taskCounts; i++)
        {
            if (result.Missiondata.AttachedMission.MissionID == missionIds[i])
            {
                repeated = true;
                break;
            }
        }

        if (repeated)
        {
            return GetTaskMissionByRand(missionIds);
        }

        return result;
    }

    /// <summary>
    /// Returns the position in nodes, or 0 when the id is not found, which looks the same as a
    /// match on the first node.
    /// </summary>
    public int GetMissionIndex(int missionId)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            if (MissionsForNodes.ContainsKey(nodes[i]))
            {
                Mission mission = MissionsForNodes[nodes[i]];
                if (mission.MissionID == missionId)
                    return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Only acts once first launch has reached CLICK_SKIP_MISSION and the mission has at least one
    /// star. A full-star current mission also logs level completion.
    /// </summary>
    public void CheckCurrentNode(Mission mission)
    {
        if ((int)CachedProfile.FirstLaunchState < (int)FirstLaunchStates.CLICK_SKIP_MISSION)
        {
            return;
        }

        if (mission.IsEarnAtLeastOneStar)
        {
            this.LogEvent(MissionEventType.Collect, 1, MissionEventKey.Key);
            // The analytics name is the NODE_STARS prefix, a dot, the node index, a dash and the
            // stars; index 4 with 2 stars ends in ".4-2".
            DlogManager.DlogGameEvent(
                DlogManager.NODE_STARS
                + "."
                + GetMissionIndex(mission.MissionID)
                + "-"
                + mission.EarnStars);
            if (CurrentMission == mission && mission.EarnStars == STARS_PER_NODE)
            {
                this.LogEvent(MissionEventType.Complete, 1, MissionEventKey.Level);
                DlogManager.DlogGameEvent(DlogManager.NODE_COMPLETED + "." + GetMissionIndex(mission.MissionID));
            }
        }
    }

    /// <summary>
    /// An out-of-range index is logged but still clamped: -1 gives node 0, and nodes.Length + 2
    /// gives the last node. The dictionary indexer throws KeyNotFoundException if that node has no
    /// Mission.
    /// </summary>
    public Mission MissionByNodeIndex(int nodeIndex)
    {
        if (nodeIndex >= nodes.Length || nodeIndex < 0)
        {
            CustomDebug.LogError("Error: non Correct node index, up to bouns");
        }

        return this.missionsForNodes[this.Nodes[Mathf.Clamp(nodeIndex, 0, this.Nodes.Length - 1)]];
    }

    /// <summary>
    /// Passes false so the current mission's progress is kept while the totals are rechecked.
    /// </summary>
    public void MissionComplete()
    {
        if ((int)CachedProfile.FirstLaunchState < (int)FirstLaunchStates.CLICK_SKIP_MISSION)
        {
            return;
        }

        if (MissionCompleteEvent != null)
        {
            MissionCompleteEvent();
        }

        this.UpdateMissionsProgress(false);
    }

    public void CompleteMissionForNode(int node, int stars)
    {
        CachedProfile.SetNodeCompletedStarsForNodeNumber(stars, node);
        // Unlocks the following node; completing node 5 sets AvailableNode to 6.
        CachedProfile.AvailableNode = node + 1;
        SingletonMonoBehaviour<MissionManager>.Instance.RecheckTotalKeys();
    }

    /// <summary>
    /// Called only from UpdateAfterEarnStarMision, so the current mission is known to be the one
    /// that earned the star.
    /// </summary>
    private void MissionEarnStar()
    {
        if ((int)CachedProfile.FirstLaunchState < (int)FirstLaunchStates.CLICK_SKIP_MISSION)
        {
            return;
        }

        this.CheckDoneLevel();

        if (MissionManager.OnMissionEarnStarEvent != null)
        {
            MissionManager.OnMissionEarnStarEvent();
        }
    }

    public void UpdateMissionsProgress()
    {
        UpdateMissionsProgress(true);
    }

    /// <summary>
    /// The parameterless overload, used on game reset, resets the current mission. MissionComplete
    /// passes false so that progress is kept.
    /// </summary>
    public void UpdateMissionsProgress(bool isResetCurrentMission)
    {
        if (currentMission != null && isResetCurrentMission)
        {
            CurrentMission.ResetMission(false);
        }

        RecheckTotalKeys();
    }

    public void RecheckTotalAreasKing()
    {
    }

    public void RecheckTotalKeys()
    {
    }

    public int GetNodeCompletedStars(int node)
    {
        return CachedProfile.GetNodeCompletedStarsForNode(node);
    }

    /// <summary>
    /// Returns true and runs the completion handler if the current mission is complete; otherwise
    /// runs its failure handler and returns false.
    /// </summary>
    public bool CheckMisisonFailed()
    {
        if (!CurrentMission.IsComplete)
        {
            CurrentMission.MisisonFailed();
            return false;
        }
        else
        {
            CurrentMission.ResultMissionCompleted();
            return true;
        }
    }

    /// <summary>
    /// A mission with any earned star can't be bought. Otherwise the result is Mission.TryBuy, and
    /// a failed purchase is logged.
    /// </summary>
    public bool TryToBuyMission(Mission mission)
    {
        if (mission.IsEarnAtLeastOneStar)
        {
            return false;
        }

        if (!mission.TryBuy())
        {
            CustomDebug.Log("not enough money", DebugGroup.Missions);
        }
        else
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes the field directly, skipping the setter's first-launch gate, star-handler
    /// subscription and BecomeAvailable call, because this runs before the progression stage the
    /// setter requires.
    /// </summary>
    public void SetFirstLaunchMissions()
    {
        Mission mission = firstLaunchNode.GetComponent<Mission>();
        mission.gameObject.SetActive(true);
        currentMission = mission;
        currentMission.ResetMission(false);
    }

    private void CheckAchievementsIds()
    {
    }

    #endregion Level Chore Methods

    #region Private Methods

    private int CompletedMissionCount()
    {
        int missionCount = 0;

        foreach (Mission mission in AllMissions)
        {
            if (mission.IsComplete)
            {
                ++missionCount;
            }
        }
        return missionCount;
    }

    /// <summary>
    /// The next node unlocks as soon as the current mission has at least one star; completing the
    /// mission is not required.
    /// </summary>
    private void CheckDoneLevel()
    {
        bool nodeEarnedStars = false;
        bool nodeFinished = true;

        nodeEarnedStars |= CurrentMission.IsEarnAtLeastOneStar;
        nodeFinished &= CurrentMission.IsComplete;

        if (nodeEarnedStars)
        {
            this.CachedProfile.UnlockNextNode();
        }
    }

    /// <summary>
    /// Nodes without a Mission are skipped. A Transform listed twice in nodes makes Dictionary.Add
    /// throw ArgumentException.
    /// </summary>
    private void BuildMissionsForNodes()
    {
        missionsForNodes.Clear();
        foreach (Transform node in nodes)
        {
            Mission mission = node.GetComponent<Mission>();
            if (mission != null)
            {
                allMissions.Add(mission);
                missionsForNodes.Add(node, mission);
            }
        }
    }
    #endregion Private Methods

    /// <summary>
    /// On map open, an active challenge's attached mission is reset without the flag, so the next
    /// challenge run starts from zero.
    /// </summary>
    private void OnMapOpen()
    {
        if (ChallengeManager.Instance.IsChallengeActivated)
        {
            ChallengeManager.Instance.ActiveChallenge.AttachedMission.ResetMission(false);
        }
    }

    #region Save and load missions/achievements

    /// <summary>
    /// Achievements whose serialized form is null or empty are left out, so the list can be shorter
    /// than achievements.
    /// </summary>
    public List<string> SerializeAchievements()
    {
        List<string> serializationResult = new List<string>();
        foreach (Achievement achievement in achievements)
        {
            string serializedMission = achievement.DataContainer.ParseSerialize();
            if (!string.IsNullOrEmpty(serializedMission))
                serializationResult.Add(serializedMission);
        }
        return serializationResult;
    }

    /// <summary>
    /// A null list is accepted and does nothing; each string is handed to the static parser.
    /// </summary>
    public void DeserializeAchievements(List<string> serializedAchievements)
    {
        if (serializedAchievements != null)
        {
            foreach (string serializedMission in serializedAchievements)
            {
                AchievementDataContainer.ParseDeserialize(serializedMission);
            }
        }
    }

    /// <summary>
    /// Follows allMissions order and drops empty results, as SerializeAchievements does.
    /// </summary>
    public List<string> SerializeMissions()
    {
        List<string> serializationResult = new List<string>();
        foreach (Mission mission in allMissions)
        {
            string serializedMission = mission.Serialize();
            if (!string.IsNullOrEmpty(serializedMission))
                serializationResult.Add(serializedMission);
        }
        return serializationResult;
    }

    public void DeserializeMissions(List<string> serializedMissions)
    {
        if (serializedMissions != null)
        {
            foreach (string serializedMission in serializedMissions)
            {
                MissionDataContainer.ParseDeserialize(serializedMission);
            }
        }
    }

    public void LoadMissions()
    {
        foreach (Mission mission in allMissions)
        {
            mission.Reload();
        }
    }

    public void LoadAchievements()
    {
        foreach (Achievement achievement in achievements)
        {
            // Each achievement reloads with true, unlike missions and tasks, whose Reload takes no
            // argument.
            achievement.Reload(true);
        }
    }

    public void LoadTaskAchievements()
    {
        foreach (TaskMission task in taskMission)
        {
            task.Reload();
        }
    }

    public void SaveAchievements()
    {
        foreach (Achievement achievement in achievements)
        {
            achievement.AttachedMission.Save();
        }
    }

    /// <summary>
    /// Stable partition: achievements that are completed but not yet rewarded come first in their
    /// original order, followed by the rest. For [a, B, c, D], where B and D are unclaimed, the
    /// result is [B, D, a, c].
    /// </summary>
    public List<Achievement> AchievementSort()
    {
        int length = achievements.Length;
        List<Achievement> achievementList = new List<Achievement>();
        int t = 0;
        for (int i = 0; i < length; i++)
        {
            Achievement temp = achievements[i];
            if (temp.IsCompleted && !temp.IsReward)
            {
                achievementList.Insert(t, temp);
                t++;
            }
            else
            {
                achievementList.Add(temp);
            }
        }
        return achievementList;
    }

    /// <summary>
    /// True as soon as any achievement is completed but not yet rewarded, the same test
    /// AchievementSort uses to move entries to the front.
    /// </summary>
    public bool HasReward()
    {
        int length = achievements.Length;
        for (int i = 0; i < length; i++)
        {
            Achievement temp = achievements[i];
            if (temp.IsCompleted && !temp.IsReward)
            {
                return true;
            }
        }
        return false;
    }

    #endregion Save and load missions/achievements
    #endregion Access
}
