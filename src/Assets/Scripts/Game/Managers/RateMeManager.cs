/*
 * Counts the player's successful runs and decides when to offer a rate prompt. While the component
 * is enabled, each mission completion bumps a persisted counter. Start loads that counter and a
 * saved map of run counts where the prompt was already handled. CheckSuccessfulRuns asks
 * IsRunToShowPopup and records the current count when it returns true. The counter stops growing
 * at a threshold until that record is made, and stops for good once a review is marked for the
 * current bundle version.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;

public class RateMeManager : SingletonMonoBehaviour<RateMeManager>
{
    private const string RATE_ME_RES = "rate.me.data";
    /// <summary>
    /// The bundle version is appended to this prefix, so the remote disable flag applies to one
    /// build at a time.
    /// </summary>
    private const string RATE_ME_DISABLED = "rate.me.disabled-";
    private const string SUCCESSFUL_RUNS_KEY = "rate.me.successful.runs";
    private const string RUNS_DIVIDER_KEY = "runs.divider";
    private const string RUNS_PREF_KEY = "successfulRuns";
    /// <summary>
    /// The bundle version is also appended here, so a review marked on one build does not count for
    /// another.
    /// </summary>
    private const string GAME_RATED = "gamerated-";
    private const string RATED_ON_RUNS = "ratedOnRuns";

    /// <summary>
    /// Maps a run count to whether the prompt was shown at it. Saved data may hold false entries,
    /// which IsRunToShowPopup treats as thresholds passed without a prompt.
    /// </summary>
    private Dictionary<int, bool> rateShowedOnSuccesRuns = new Dictionary<int, bool>();

    public static event Action OnReviewWritedEvent;

    [SerializeField] private List<int> successfulRunsForShow;

    private int currentSuccessfulRuns;
    
	//================HELPER FUNCTIONS====================
	
	public static string ITunesLinkRateMe()
	{
		return string.Empty;
	}


#region properties
    public bool IsRateMeDisabled
    {
        get { return Convert.ToBoolean(SwrveCustomResourceManager.GetValue(RATE_ME_RES, RATE_ME_DISABLED + GameSettings.BundleVersion, 0)); }
    }

    private int CurrentSuccessfulRuns
    {
        get { return currentSuccessfulRuns; }
        set
        {
            currentSuccessfulRuns = value;
            // Each change is written straight to storage with server backup, so the count survives
            // restarts.
            CustomPlayerPrefs.SetInt(RUNS_PREF_KEY, currentSuccessfulRuns, serverBackup: true);
        }
    }

    public bool IsReviewWrited
    {
        get
        {
            int ratedOnBuildVersion = CustomPlayerPrefs.GetInt(GAME_RATED + GameSettings.BundleVersion, 0);
            return Convert.ToBoolean(ratedOnBuildVersion);
        }
        set
        {
            if (value)
            {
                CustomPlayerPrefs.SetInt(GAME_RATED + GameSettings.BundleVersion, 1, serverBackup: true);

                if (OnReviewWritedEvent != null) OnReviewWritedEvent();
            }
        }
    }

    /// <summary>
    /// Takes the remote list, falling back to the serialized field. IsRunToShowPopup treats the
    /// last element as the highest threshold, so the list should be in ascending order.
    /// </summary>
    private List<int> SuccessfulRunsForShow { get { return SwrveCustomResourceManager.GetTList<int>(RATE_ME_RES, SUCCESSFUL_RUNS_KEY, successfulRunsForShow); } }
#endregion

    private void Start()
    {
        currentSuccessfulRuns = CustomPlayerPrefs.GetInt(RUNS_PREF_KEY, 0);

        LoadRateShowedOnRuns();
    }

    private void OnEnable()
    {
        MissionManager.MissionCompleteEvent += IncreaseSuccessfulRuns;
    }

    private void OnDisable()
    {
        MissionManager.MissionCompleteEvent -= IncreaseSuccessfulRuns;
    }

    public bool CheckSuccessfulRuns()
    {
        bool showPopup = IsRunToShowPopup();

        if (showPopup)
        {
            // After this entry is recorded, IsRunToShowPopup returns false for this count, so
            // IncreaseSuccessfulRuns can count again.
            rateShowedOnSuccesRuns.Add(CurrentSuccessfulRuns, true);
            SaveRateShowedOnRuns();
        }

        return showPopup;
    }

    public void IncreaseSuccessfulRuns()
    {
        // Returning while IsRunToShowPopup is true holds the counter at a threshold until
        // CheckSuccessfulRuns records it.
        if ((int)Profile.Instance.FirstLaunchState < (int)FirstLaunchStates.RateMe ||
            IsReviewWrited ||
            IsRunToShowPopup())
                return;

        CurrentSuccessfulRuns++;
    }

    private bool IsRunToShowPopup()
    {
        if (IsReviewWrited 
            || (rateShowedOnSuccesRuns.ContainsKey(CurrentSuccessfulRuns) && rateShowedOnSuccesRuns[CurrentSuccessfulRuns]))
                return false;

        int currentRun = CurrentSuccessfulRuns;
        List<int> runsForShow = SuccessfulRunsForShow;
        // Example with thresholds [3, 10]: a count of 3 matches and returns true. A count of 5
        // with {3: false} saved also returns true. A count of 12 is above 10 and returns false.
        if (runsForShow.Count > 0 && currentRun <= runsForShow[runsForShow.Count - 1])
        {
            foreach (int run in runsForShow)
            {
                // Because && binds tighter than ||, the missed-threshold test is a separate
                // alternative to an exact match.
                if (run == currentRun || currentRun > run && rateShowedOnSuccesRuns.ContainsKey(run) && !rateShowedOnSuccesRuns[run])
                    return true;
            }
        }

        return false;
    }

    private void SaveRateShowedOnRuns()
    {
        string dataDictionary = JsonConvert.SerializeObject(rateShowedOnSuccesRuns);
        CustomPlayerPrefs.SetString(RATED_ON_RUNS, dataDictionary, serverBackup: true);
    }

    private void LoadRateShowedOnRuns()
    {
        string dataDictionary = CustomPlayerPrefs.GetString(RATED_ON_RUNS);
        // Only non-empty stored JSON is parsed, and its entries are added to the current map.
        if (!dataDictionary.Equals(string.Empty))
        {
            Dictionary<int, bool> loadedDictionary = JsonConvert.DeserializeObject<Dictionary<int, bool>>(dataDictionary);
            foreach(KeyValuePair<int, bool> obj in loadedDictionary)
            {
                rateShowedOnSuccesRuns.Add(obj.Key, obj.Value);
            }
        }
    }
}
