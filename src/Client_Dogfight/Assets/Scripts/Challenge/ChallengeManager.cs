using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeManager : SingletonMonoBehaviour<ChallengeManager>
{
    [Serializable]
    public class ChallengeRewardConfig
    {
        public int sendCoinReward = 50;
        public int looseCoinReward = 10;
    }

    // users (by server id) a challenge was sent to
    public static readonly Dictionary<string, DateTime> ChallengeSentToUsers = new Dictionary<string, DateTime>();

    public static event Action ChallengesUpdatedEvent;

    public List<Challenge> challenges = new List<Challenge>();

    [SerializeField]
    private ChallengeRewardConfig rewardConfig = new ChallengeRewardConfig();

    public ChallengeRewardConfig RewardConfig
    {
        get { return rewardConfig; }
    }

    public Challenge ActiveChallenge { get; private set; }

    public bool IsChallengeActivated
    {
        get { return ActiveChallenge != null; }
    }

    public void SetActiveChallenge(Challenge challenge)
    {
        ActiveChallenge = challenge;
        if (challenge != null)
        {
            challenge.State = Challenge.ChallengeState.InProgress;
            GameModeManager.Instance.gameMode = GameModeManager.GameMode.challenge;
        }
        else if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.challenge)
        {
            GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
        }
    }

    public void LogEvent(MissionEventType type, float value, MissionEventKey component)
    {
        if (IsChallengeActivated)
        {
            ActiveChallenge.AttachedMission.LogEvent(type, value, component);
        }
    }

    // a challenge whose mission is not on this player's map can't be played
    public void UpdateChallenges()
    {
        challenges.RemoveAll(c => c.AttachedMission == null);
        FireChallengesUpdated();
    }

    public void RemoveChallenges(List<Challenge> toRemove)
    {
        challenges.RemoveAll(toRemove.Contains);
        FireChallengesUpdated();
    }

    public void DeleteAllChallenges()
    {
        challenges.Clear();
        SetActiveChallenge(null);
        FireChallengesUpdated();
    }

    private static void FireChallengesUpdated()
    {
        if (ChallengesUpdatedEvent != null)
        {
            ChallengesUpdatedEvent();
        }
    }
}
