/*
 * Tracks one mission's progress as a Unity component: game code reports events through LogEvent,
 * which adds to CurrentValue, and the CurrentValue setter turns that value into stars against
 * TargetValues, a 0–1 progress fraction and, at the last target, completion. Persistent state such
 * as the completion flag, high score, attempts and fail count lives in the MissionData of a
 * sibling MissionDataContainer. The star count is read from the Profile node at the mission's
 * index plus one in MissionManager. The mission's definition comes from a MissionImplementation
 * that is built lazily from the description key, which also rebuilds the lookup sets and condition
 * components. Awake loads data and subscribes to run and map events. OnEnable clears the per-run
 * values, and Save writes data only after the progress value has changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mission : MonoBehaviour
{
    /// <summary>
    /// Default ID comes from a fresh Guid's hash code passed through Mathf.Abs; because the field
    /// is serialized, a value stored on the object overrides it.
    /// </summary>
    [SerializeField]
    private int missionID = Mathf.Abs(Guid.NewGuid().GetHashCode());

    /// <summary>
    /// Raw key, used for localisation, for building the implementation, for the achievement lookup
    /// and, with dots replaced by underscores, in analytics event names.
    /// </summary>
    [SerializeField]
    private string description;

    /// <summary>
    /// Counts failures in this session only; the persisted total is
    /// MissionData.MisisonTotalFailTimes.
    /// </summary>
    private int missionFailedTimes;

    private MissionImplementation currentImplementation;

    /// <summary>
    /// Set copy of ComponentTypes so that LogEvent can test membership; it is refilled by
    /// UpdateHashedComponents.
    /// </summary>
    private HashSet<MissionEventKey> hashedComponentTypes = new HashSet<MissionEventKey>();

    /// <summary>
    /// Event types that zero currentValue in LogEvent.
    /// </summary>
    private HashSet<MissionEventType> hashedDeniedEvents = new HashSet<MissionEventType>();

    /// <summary>
    /// True for non-achievement missions; controls the subscription to
    /// Actor.ResetMissionToStartEvent.
    /// </summary>
    private bool _shouldResetOnStart;

    /// <summary>
    /// Once set, UpdateProgress stops moving ProgressValue and won't complete the mission again
    /// until ResetMission clears it.
    /// </summary>
    private bool completedInCurrentSesion;

    private float currentValue;

    private float progressValue;

    /// <summary>
    /// Star count at the previous CurrentValue write, so OnMissionEarnCurrentStarEvent fires only
    /// when the count goes up.
    /// </summary>
    private float previousEarnedStars;

    /// <summary>
    /// Dirty flag; only the ProgressValue setter sets it and only Save clears it.
    /// </summary>
    private bool isProgressChanged;

    private MissionDataContainer dataContainer;

    private MissionManager cachedMissionManager;

    private Profile cachedProfile;

    private bool IsMissionForAchievement;

    private bool IsMissionForTask;

    private string missionIDStringValue;

    /// <summary>
    /// The bool is true when raised by the IsComplete setter and false when raised by
    /// SetMissionState.
    /// </summary>
    public event Action<Mission, bool> MissionCompleteEvent;

    public event Action<Mission, bool> MissionRewardEvent;

    /// <summary>
    /// Raised when the stored star count rises; OnMissionEarnCurrentStarEvent follows the count for
    /// the current run.
    /// </summary>
    public event Action<Mission, int> OnMissionEarnStarEvent;

    public event Action<Mission, int> OnMissionEarnCurrentStarEvent;

    public event Action<Mission, float> HighScoreChangeEvent;

    private MissionImplementation CurrentImplementation
    {
        get
        {
            // The field is assigned before UpdateHashedComponents and GenerateConditions run,
            // because both read lists back through this property; assigning it first keeps them
            // from building a second implementation.
            if (currentImplementation == null)
            {
                currentImplementation = new MissionImplementation(DescriptionKey);
                UpdateHashedComponents();
                GenerateConditions();
            }
            return currentImplementation;
        }
    }

    public Profile CachedProfile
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

    public MissionManager CachedMissionManager
    {
        get
        {
            if (cachedMissionManager == null)
            {
                cachedMissionManager = SingletonMonoBehaviour<MissionManager>.Instance;
            }
            return cachedMissionManager;
        }
    }

    /// <summary>
    /// Snapshot of EarnStars taken by ResetMission.
    /// </summary>
    public int EarnStarsBeforRun
    {
        get;
        set;
    }

    /// <summary>
    /// These lists are returned by reference, so changing them changes the implementation's data;
    /// Awake adds to DeniedComponentTypes this way.
    /// </summary>
    public List<MissionEventKey> ComponentTypes => CurrentImplementation.ct;

    public List<MissionEventKey> DeniedComponentTypes => CurrentImplementation.dct;

    public List<MissionEventType> DeniedEvents => CurrentImplementation.de;

    public bool CompletedInCurrentSesion => completedInCurrentSesion;

    public List<MissionCondition> Conditions => CurrentImplementation.c;

    public float ChunksInterval => 30f;

    public string MissionIconName => CurrentImplementation.icon;

    /// <summary>
    /// The string is cached on first use and is not rebuilt if MissionID is set later.
    /// </summary>
    public string MissionIDStringValue
    {
        get
        {
            if (string.IsNullOrEmpty(missionIDStringValue))
            {
                missionIDStringValue = MissionID.ToString();
            }
            return missionIDStringValue;
        }
    }

    public int MissionID
    {
        get
        {
            return missionID;
        }
        set
        {
            missionID = value;
        }
    }

    public string Description
    {
        get
        {
            // Returns localised text, while the setter stores the raw key that DescriptionID and
            // DescriptionKey return.
            return LocalisationManager.Instance.GetTextByKey(description);
        }
        set
        {
            description = value;
        }
    }

    public string DescriptionID => description;

    public string DescriptionKey => description;

    public AbilityType PowerupForMission
    {
        get
        {
            // Takes the ability of the first ability condition, or None if there isn't one.
            foreach (MissionCondition condition in Conditions)
            {
                MissionConditionAbility missionConditionAbility = condition as MissionConditionAbility;
                if (missionConditionAbility != null)
                {
                    return missionConditionAbility.Ability;
                }
            }
            return AbilityType.None;
        }
    }

    public bool IsMissionForTutorial
    {
        get
        {
            foreach (MissionEventKey componentType in ComponentTypes)
            {
                if (componentType == MissionEventKey.Tutorial)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public int MissionFailedTimes
    {
        get
        {
            return missionFailedTimes;
        }
        set
        {
            missionFailedTimes = value;
        }
    }

    public int MisisonTotalFailedTimes => DataContainer.MissionData.MisisonTotalFailTimes;

    /// <summary>
    /// The setter clamps to 0–1 and marks the mission dirty only on a real change; setting 1.5 when
    /// the value is already 1 leaves the flag untouched.
    /// </summary>
    public float ProgressValue
    {
        get
        {
            return progressValue;
        }
        set
        {
            float num = progressValue;
            progressValue = Mathf.Clamp01(value);
            if (Mathf.Abs(num - progressValue) > float.Epsilon)
            {
                isProgressChanged = true;
            }
        }
    }

    /// <summary>
    /// With targets [10,20,30], moving from 15 to 25 gives two stars: the current-star event fires
    /// with 2, the stored stars rise to 2 if they were lower, and UpdateProgress runs last.
    /// Achievement missions skip the star steps.
    /// </summary>
    public float CurrentValue
    {
        get
        {
            return currentValue;
        }
        set
        {
            currentValue = value;
            if (currentValue > MissionHighScore)
            {
                MissionHighScore = currentValue;
            }
            if (!IsMissionForAchievement)
            {
                int currentEarnStars = CurrentEarnStars;
                if (previousEarnedStars < (float)currentEarnStars && this.OnMissionEarnCurrentStarEvent != null)
                {
                    this.OnMissionEarnCurrentStarEvent(this, currentEarnStars);
                }
                if (currentEarnStars > EarnStars)
                {
                    EarnStars = currentEarnStars;
                }
                previousEarnedStars = currentEarnStars;
            }
            UpdateProgress();
        }
    }

    public virtual List<float> TargetValues
    {
        get
        {
            return CurrentImplementation.tv;
        }
        set
        {
            CurrentImplementation.tv = value;
        }
    }

    /// <summary>
    /// Requires at least one target value.
    /// </summary>
    public float TargetMaxValue => TargetValues[TargetValues.Count - 1];

    public bool IsReward
    {
        get
        {
            return DataContainer.MissionData.IsReward;
        }
        set
        {
            // Only a false-to-true change does anything: it records the completion time and raises
            // MissionRewardEvent, and setting false is ignored.
            if (IsReward != value && value)
            {
                DataContainer.MissionData.IsReward = value;
                DataContainer.MissionData.CompleteTime = Actor.Instance.RunningTime;
                if (this.MissionRewardEvent != null)
                {
                    this.MissionRewardEvent(this, arg2: true);
                }
            }
        }
    }

    public bool IsComplete
    {
        get
        {
            return DataContainer.MissionData.Complete;
        }
        set
        {
            // Only a false-to-true change acts; setting false is ignored, which is why the
            // ResetMission overloads also write MissionData.Complete directly.
            if (IsComplete != value && value)
            {
                // Achievement missions push a platform achievement ID looked up from the
                // description, when one exists.
                if (GetComponent<Achievement>() != null)
                {
                    string achievementID = GoogleAchievementID.GetAchievementID(description);
                    if (!string.IsNullOrEmpty(achievementID))
                    {
                        SkyNet.PushAccomplishments(achievementID);
                    }
                }
                DataContainer.MissionData.Complete = value;
                DataContainer.MissionData.CompleteTime = Actor.Instance.RunningTime;
                if (this.MissionCompleteEvent != null)
                {
                    this.MissionCompleteEvent(this, arg2: true);
                }
            }
        }
    }

    /// <summary>
    /// Unlike IsComplete, this writes either value without a check, skips the achievement push and
    /// raises the event with false.
    /// </summary>
    public void SetMissionState(bool isComplete)
    {
        DataContainer.MissionData.Complete = isComplete;
        DataContainer.MissionData.CompleteTime = Actor.Instance.RunningTime;
        if (this.MissionCompleteEvent != null)
        {
            this.MissionCompleteEvent(this, arg2: false);
        }
    }

    public bool IsEarnAtLeastOneStar => EarnStars > 0;

    public float MissionHighScore
    {
        get
        {
            return DataContainer.MissionData.HighScore;
        }
        set
        {
            // The value can only rise and is stored truncated to int: 12.7 is stored as 12, so a
            // later 12.5 still counts as higher and raises the event again.
            if (MissionHighScore < value)
            {
                DataContainer.MissionData.HighScore = (int)value;
                if (this.HighScoreChangeEvent != null)
                {
                    this.HighScoreChangeEvent(this, MissionHighScore);
                }
            }
        }
    }

    public int CompleteAttempts => DataContainer.MissionData.CompleteAttempts;

    public float CompleteTime => DataContainer.MissionData.CompleteTime;

    /// <summary>
    /// Scans from the highest target downward and returns index plus one for the first target
    /// reached; with [10,20,30] and 25 it returns 2, and below 10 it returns 0.
    /// </summary>
    public int CurrentEarnStars
    {
        get
        {
            int result = 0;
            for (int num = TargetValues.Count - 1; num >= 0; num--)
            {
                if (CurrentValue >= TargetValues[num])
                {
                    result = num + 1;
                    break;
                }
            }
            return result;
        }
    }

    public int EarnStars
    {
        get
        {
            // The Profile node number is the mission's index in MissionManager plus one, the same
            // as NodeId.
            return CachedProfile.GetNodeCompletedStarsForNode(CachedMissionManager.GetMissionIndex(MissionID) + 1);
        }
        // The setter stores nothing itself; when the value is higher it raises
        // OnMissionEarnStarEvent and calls CheckCurrentNode.
        private set
        {
            if (value > EarnStars)
            {
                if (this.OnMissionEarnStarEvent != null)
                {
                    this.OnMissionEarnStarEvent(this, value);
                }
                CachedMissionManager.CheckCurrentNode(this);
            }
        }
    }

    public float NextTargetValue
    {
        get
        {
            int currentEarnStars = CurrentEarnStars;
            // The clamp keeps the index in range: with three targets and three stars it returns
            // the last target instead of reading past the end.
            int index = Mathf.Clamp(currentEarnStars, 0, TargetValues.Count - 1);
            return TargetValues[index];
        }
    }

    public MissionEventType MissionEventType => CurrentImplementation.eventType;

    public int NodeId => CachedMissionManager.GetMissionIndex(MissionID) + 1;

    private Dictionary<string, string> GetRunDataPayload
    {
        get
        {
            // Builds a map of run statistics, with each value converted through ToString.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("Failed Times", MisisonTotalFailedTimes.ToString());
            dictionary.Add("Running Time", Actor.Instance.RunningTime.ToString());
            dictionary.Add("Actions", CachedProfile.ActionsCount.ToString());
            dictionary.Add("SuperCrashes", CachedProfile.SuperCrashCount.ToString());
            dictionary.Add("GunShots", CachedProfile.GunShootCount.ToString());
            dictionary.Add("BuyAmmoShowed", CachedProfile.AmmoButtonVisibleCount.ToString());
            dictionary.Add("BuyAmmoClicked", CachedProfile.AmmoButtonClickedCount.ToString());
            return dictionary;
        }
    }

    public MissionDataContainer DataContainer
    {
        get
        {
            // Fetched once from the same GameObject and then cached.
            if (dataContainer == null)
            {
                dataContainer = GetComponent<MissionDataContainer>();
            }
            return dataContainer;
        }
    }

    public void LogEvent(MissionEventType type, float value, MissionEventKey component)
    {
        // Adds value only when the event type matches, the component is listed (or the mission
        // accepts Any), and all conditions are satisfied.
        if (CurrentImplementation.eventType == type && (hashedComponentTypes.Contains(MissionEventKey.Any) || hashedComponentTypes.Contains(component)) && IsConditionsSatisfied())
        {
            CurrentValue += value;
        }
        // A denied event type resets the run. A Spend event for a component that is not listed is
        // the one exception, and it returns without resetting.
        if (hashedDeniedEvents.Contains(type))
        {
            if (type == MissionEventType.Spend && !hashedComponentTypes.Contains(component))
            {
                return;
            }
            // Writes the field rather than the property, so there is no high-score, star or
            // progress update and no dirty flag.
            currentValue = 0f;
        }
    }

    private static readonly string SWRVE_SKIP_PURCHASE_KEY = "Skip.";

    private void Awake()
    {
        IsMissionForAchievement = (GetComponent<Achievement>() != null);
        IsMissionForTask = (GetComponent<TaskMission>() != null);
        _shouldResetOnStart = !IsMissionForAchievement;
        UpdateHashedComponents();
        // Data must be loaded before IsComplete is read just below, since IsComplete reads
        // MissionData.
        LoadProgress();
        // The condition amounts to "not a completed achievement": completed achievements stop
        // counting runs and saving on these events.
        if ((!IsComplete && IsMissionForAchievement) || !IsMissionForAchievement)
        {
            Actor.RunStartedEvent += AddRun;
            Actor.FullHitEvent += Save;
            GUIMapLevelsControllerNew.OnMapOpen += Save;
        }
        // Destroy missions always deny AirStrike; the Contains check keeps it from being added
        // twice.
        if (CurrentImplementation.eventType == MissionEventType.Destroy && !DeniedComponentTypes.Contains(MissionEventKey.AirStrike))
        {
            DeniedComponentTypes.Add(MissionEventKey.AirStrike);
        }
    }

    private void OnEnable()
    {
        // _shouldResetOnStart equals !IsMissionForAchievement, so the same missions are reset here
        // and subscribed below.
        if (!IsMissionForAchievement)
        {
            ResetMission();
        }
        if (_shouldResetOnStart)
        {
            Actor.ResetMissionToStartEvent += ResetMission;
        }
    }

    private void OnDisable()
    {
        if (_shouldResetOnStart)
        {
            Actor.ResetMissionToStartEvent -= ResetMission;
        }
    }

    /// <summary>
    /// Builds a temporary ShopItem at the mission-skip price under the ShopManager; the GameObject
    /// is destroyed on both paths.
    /// </summary>
    public bool TryBuy()
    {
        PriceTierManager.PriceTier priceTier = CachedMissionManager.MissionSkipPrice;
        GameObject gameObject = new GameObject("MissionSkipShopItem");
        ShopItem shopItem = gameObject.AddComponent<ShopItem>();
        gameObject.transform.parent = SingletonMonoBehaviour<ShopManager>.Instance.transform;
        shopItem.UpdatePriceTier(priceTier);
        // A skip can only be bought before any star is earned; on success, setting CurrentValue to
        // the first target awards a star and runs progress and completion through the setter.
        if (EarnStars == 0)
        {
            CustomDebug.Log("missionSkipShopItem = " + shopItem.ShopItemID, DebugGroup.Missions);
            if (shopItem.TryBuy())
            {
                CurrentValue = TargetValues[0];
                UnityEngine.Object.Destroy(gameObject);
                return true;
            }
        }
        UnityEngine.Object.Destroy(gameObject);
        return false;
    }

    /// <summary>
    /// Increments the session counter and the persisted counter, then logs the event.
    /// </summary>
    public void MisisonFailed()
    {
        MissionFailedTimes++;
        DataContainer.MissionData.MisisonTotalFailTimes++;
        DlogManager.DlogGameEvent(DlogManager.MISSION_NOT_COMPLETED + description.Replace(".", "_"));
    }

    public void ResultMissionCompleted()
    {
        DlogManager.DlogGameEvent(DlogManager.MISSION_COMPLETED_RESULT + description.Replace(".", "_"));
    }

    public void BecomeAvailable()
    {
        UpdateProgress();
    }

    /// <summary>
    /// Clears run values through the fields, so no events fire and the dirty flag stays unchanged.
    /// </summary>
    public void ResetMission()
    {
        currentValue = 0f;
        progressValue = 0f;
        completedInCurrentSesion = false;
        EarnStarsBeforRun = EarnStars;
    }

    public void ResetMission(bool completedMission)
    {
        ResetMission();
        // The IsComplete setter only acts on true (push and event), and the direct write that
        // follows is what makes false take effect.
        IsComplete = completedMission;
        DataContainer.MissionData.Complete = completedMission;
    }

    public void ResetMissionTask(bool completedMission)
    {
        ResetMission();
        IsComplete = completedMission;
        DataContainer.MissionData.Complete = completedMission;
        // HighScore is zeroed directly because the MissionHighScore setter can only raise it, so
        // the next line has no effect once the score is zero.
        DataContainer.MissionData.HighScore = 0;
        MissionHighScore = 0f;
    }

    private void AddRun()
    {
        // An attempt counts only when this is the manager's current mission.
        if (CachedMissionManager.CurrentMission == this)
        {
            DataContainer.MissionData.CompleteAttempts++;
        }
    }

    public void Save()
    {
        // The save key is the ID as a string. Changes to the high score or attempts alone don't
        // set the flag, so they are written only together with a progress change.
        if (isProgressChanged)
        {
            DataContainer.MissionData.Save(missionID.ToString());
            isProgressChanged = false;
        }
    }

    public string Serialize()
    {
        if (DataContainer.MissionData == null)
        {
            // Returns null while no data is loaded.
            return null;
        }
        return DataContainer.ParseSerialize();
    }

    public void LoadProgress()
    {
        // Loads only when nothing is loaded yet; Reload forces a load.
        if (DataContainer.MissionData == null)
        {
            DataContainer.LoadData();
        }
    }

    public void Reload()
    {
        DataContainer.LoadData();
        // Removing a handler before adding it keeps handlers from doubling on repeated reloads;
        // removing one that isn't subscribed does nothing.
        if ((!IsComplete && IsMissionForAchievement) || !IsMissionForAchievement)
        {
            Actor.RunStartedEvent -= AddRun;
            Actor.FullHitEvent -= Save;
            GUIMapLevelsControllerNew.OnMapOpen -= Save;
            Actor.RunStartedEvent += AddRun;
            Actor.FullHitEvent += Save;
            GUIMapLevelsControllerNew.OnMapOpen += Save;
        }
        if (!IsMissionForAchievement)
        {
            ResetMission();
        }
        if (_shouldResetOnStart)
        {
            Actor.ResetMissionToStartEvent -= ResetMission;
            Actor.ResetMissionToStartEvent += ResetMission;
        }
    }

    public virtual bool DependsOnComponent(MissionEventKey component)
    {
        // Complete missions depend on nothing; otherwise the component is matched against the list
        // or against the names of ability conditions.
        return !IsComplete && (ComponentTypes.Contains(component) || CheckConditionWithComponent(component));
    }

    public virtual bool IsComponentDenied(MissionEventKey component)
    {
        return !IsComplete && DeniedComponentTypes.Contains(component);
    }

    public bool TrySetOutfitForMission(out GunID targetGunId)
    {
        // BuddyGun is the value left when no outfit condition exists and false is returned.
        targetGunId = GunID.BuddyGun;
        foreach (MissionCondition condition in Conditions)
        {
            MissionConditionOutfit missionConditionOutfit = condition as MissionConditionOutfit;
            if (missionConditionOutfit != null)
            {
                targetGunId = missionConditionOutfit.Outfit;
                return true;
            }
        }
        return false;
    }

    public bool IsConditionsSatisfied()
    {
        bool flag = true;
        foreach (MissionCondition condition in Conditions)
        {
            // Uses &= so every condition is evaluated, with no short-circuit; an empty list yields
            // true.
            flag &= condition.IsSatisfied();
        }
        return flag;
    }

    private bool CheckConditionWithComponent(MissionEventKey component)
    {
        foreach (MissionCondition condition in Conditions)
        {
            // AbilityType and MissionEventKey are different enums, so they are matched by name.
            if (condition is MissionConditionAbility && (condition as MissionConditionAbility).Ability.ToString().Equals(component.ToString()))
            {
                return true;
            }
        }
        return false;
    }

    protected void MissionComplete()
    {
        // The persistent flag and its event come first, then the session flag that blocks repeat
        // completion, then the manager is notified.
        IsComplete = true;
        completedInCurrentSesion = true;
        CachedMissionManager.MissionComplete();
        if (GetComponent<Achievement>() != null)
        {
            DlogManager.DlogGameEvent(DlogManager.MISSION_COMPLETED + $"Mission:{description.Replace(".", "_")}-Achievement:{GetComponent<Achievement>().AchievementID.Replace(".", "_")}");
        }
    }

    protected void UpdateProgress()
    {
        // With targets [10,20,30] and a value of 15, progress is 0.5; nothing is updated after
        // completion in this session or when the first target is not positive.
        if (!completedInCurrentSesion && TargetValues[0] > 0f)
        {
            ProgressValue = Mathf.Clamp01(CurrentValue / TargetMaxValue);
        }
        if (CurrentValue >= TargetMaxValue)
        {
            // Full completion only applies to the manager's current mission while progression
            // isn't locked. Achievement and task missions just mark themselves complete, and a
            // challenge's attached mission only sets the session flag.
            if (!completedInCurrentSesion && CachedMissionManager.CurrentMission == this && !CachedMissionManager.IsMissionProgressionLocked)
            {
                MissionComplete();
            }
            else if (IsMissionForAchievement || IsMissionForTask)
            {
                IsComplete = true;
            }
            else if (!CompletedInCurrentSesion && SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated && SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.AttachedMission == this)
            {
                completedInCurrentSesion = true;
            }
        }
    }

    private void UpdateHashedComponents()
    {
        // Clears both sets first so repeated calls don't keep stale entries.
        hashedComponentTypes.Clear();
        hashedDeniedEvents.Clear();
        foreach (MissionEventKey componentType in ComponentTypes)
        {
            hashedComponentTypes.Add(componentType);
        }
        foreach (MissionEventType deniedEvent in DeniedEvents)
        {
            hashedDeniedEvents.Add(deniedEvent);
        }
    }

    private void GenerateConditions()
    {
        // Existing condition components are destroyed before new ones are built from the
        // implementation's key/value pairs; pairs for which MissionCombiner returns null are
        // skipped.
        ClearGameobject(delegate
        {
            Conditions.Clear();
            foreach (KeyValuePair<string, string> condition in CurrentImplementation.conditions)
            {
                MissionCondition missionCondition = MissionCombiner.CreateCondition(condition, base.gameObject);
                if (missionCondition != null)
                {
                    Conditions.Add(missionCondition);
                }
            }
        });
    }

    private void ClearGameobject(Action action = null)
    {
        MissionCondition[] components = base.gameObject.GetComponents<MissionCondition>();
        // Unity's Destroy takes effect at the end of the frame, so the old components still exist
        // while the action runs, but the rebuilt list holds only new ones.
        for (int num = components.Length - 1; num >= 0; num--)
        {
            UnityEngine.Object.Destroy(components[num]);
        }
        if (action != null)
        {
            action();
        }
    }
}
