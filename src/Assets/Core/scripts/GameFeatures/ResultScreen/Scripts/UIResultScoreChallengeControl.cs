using UnityEngine;
using UnityEngine.UI;

public class UIResultScoreChallengeControl : MonoBehaviour
{
	[SerializeField]
	private Text scoreText;
	[SerializeField]
	private Text distanceGoldText;
	[SerializeField]
	private Text challengeRewardText;
	[SerializeField]
	private Text improveLabelText;
	[SerializeField]
	private GameObject[] flagRoots;

	private myScoreChallengeState currentState;
	private int scoreValue;

	public int ScoreValue
	{
		get { return scoreValue; }
		set
		{
			scoreValue = value;
			scoreText.text = scoreValue.ToString();
		}
	}

	// a won challenge's flag waits for ShowCurrentLabel
	public myScoreChallengeState CurrentState
	{
		get { return currentState; }
		set
		{
			currentState = value;
			ShowFlag(currentState == myScoreChallengeState.ChallengeWon ? null : GetFlag(currentState));
		}
	}

	public void SwitchState(myScoreChallengeState newState, bool isAnimated)
	{
		if (newState != currentState)
		{
			string label = GetImproveLabelKey(newState);
			if (label != null)
			{
				improveLabelText.text = LocalisationManager.Instance.GetTextByKey(label);
			}
			currentState = newState;
			ShowFlag(GetFlag(newState));
		}
	}

	public void ShowCurrentLabel()
	{
		ShowFlag(GetFlag(currentState));
	}

	public void UpdateChallengeReward(int rewardAmount)
	{
		if (currentState == myScoreChallengeState.ChallengeWon)
		{
			challengeRewardText.text = rewardAmount.ToString();
		}
	}

	public void UpdateDistanceGold()
	{
		distanceGoldText.text = Profile.Instance.CurrentCoins.ToString();
	}

	private GameObject GetFlag(myScoreChallengeState state)
	{
		return flagRoots.Length > 0 ? flagRoots[Mathf.Min((int)state, flagRoots.Length - 1)] : null;
	}

	private void ShowFlag(GameObject activeFlag)
	{
		foreach (GameObject flag in flagRoots)
		{
			flag.SetActive(flag == activeFlag);
		}
	}

	private static string GetImproveLabelKey(myScoreChallengeState state)
	{
		switch (state)
		{
			case myScoreChallengeState.ImproveHighScore:
				return "gui.result.score.new.highscore";
			case myScoreChallengeState.ImproveLevelComplete:
				return "gui.result.score.level.complete";
			case myScoreChallengeState.ImproveStarResult:
				return "gui.result.score.improved.result";
			default:
				return null;
		}
	}
}
