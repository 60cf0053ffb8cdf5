using System;
using System.Collections.Generic;
using UnityEngine;

public class Challenge
{
    public enum ChallengeState
    {
        CanBeAccepted,
        InProgress,
        CanPickReward,
        CanThrowChallenge
    }

    public enum ChallengeType
    {
        Mission,
        Score
    }

    public readonly string uniqueID;
    public readonly string fromID;
    public readonly string fromName;
    public ChallengeState state;

    private readonly int missionID;
    private readonly int reward;

    public event Action OnChallengeStateChanged;

    public Challenge(string uniqueID, string fromID, string fromName, int missionID, int reward, ChallengeState state = ChallengeState.CanBeAccepted)
    {
        this.uniqueID = uniqueID;
        this.fromID = fromID;
        this.fromName = fromName;
        this.missionID = missionID;
        this.reward = reward;
        this.state = state;
    }

    public ChallengeState State
    {
        get { return state; }
        set
        {
            if (state != value)
            {
                state = value;
                if (OnChallengeStateChanged != null)
                {
                    OnChallengeStateChanged();
                }
            }
        }
    }

    public int Reward
    {
        get { return reward; }
    }

    public Mission AttachedMission
    {
        get { return SingletonMonoBehaviour<MissionManager>.Instance.GetMissionByID(missionID); }
    }

    // the sender's picture is on the social server, which is not reached: the default avatar stands for it
    public void UserTexture(Action<Texture> onLoaded)
    {
        onLoaded(User.DefaultAvatar);
    }

    public void PickReward()
    {
        if (State != ChallengeState.CanThrowChallenge)
        {
            Profile.Instance.Coins += reward;
            State = ChallengeState.CanThrowChallenge;
        }
    }

    public void PickLooseReward()
    {
        Profile.Instance.Coins += SingletonMonoBehaviour<ChallengeManager>.Instance.RewardConfig.looseCoinReward;
        SingletonMonoBehaviour<ChallengeManager>.Instance.RemoveChallenges(new List<Challenge> { this });
    }

    // sending goes through the game server, which is not reached: the request fails and nothing is sent
    public void SendBackChallenge()
    {
        CustomDebug.Log("Challenge -> SendBackChallenge failed: no server for challenge " + uniqueID);
    }

    public static void SendOurChallengeCallbackNotification(string challengeID, bool isWon)
    {
        CustomDebug.Log("Challenge -> notification for challenge " + challengeID + " (won: " + isWon + ") not sent: no server");
    }
}
