/*
 * Fills the pre-game goal panel each time PreGameUI raises OnOpen, subscribing in OnEnable and
 * unsubscribing in OnDisable. ResetGoalView picks the content by game mode. In mark mode it shows
 * the current mission while its earned stars are below STARS_PER_NODE, and a beat-the-high-score
 * line after that. In challenge mode it shows the active challenge's mission with the sender's
 * name, and endless mode leaves the panel as it was. Text is built from localized strings whose
 * %tag_...% placeholders are replaced with color-tagged values.
 */
using UnityEngine;
using System;

public class PreGameGoalViewUI : MonoBehaviour {

	private const string MISSION_TITLE_KEY = "gui.lobby.label.yourGoal";
	private const string CHALLENGE_TITLE_KEY = "gui.lobby.challengegoal";
	private const string DEFEAT_KEY = "mission.challenge.beat";
	private const string BEAT_HI_SCORE_TITLE_KEY = "gui.lobby.label.beatHighScore";
	private const string BEAT_HI_SCORE_DESCRIPTION_KEY = "gui.lobby.label.beatHighScoreWithName";

	private const float BEAT_HIGH_SCORE_MESSAGE_OFFSET = 10.0f;

	[SerializeField]
	private PreGameUI preGameUI;
	[SerializeField]
	private UnityEngine.UI.Text titleText;
	[SerializeField]
	private UnityEngine.UI.Text descrText;
	[SerializeField]
	private UnityEngine.UI.Image missionIcon;
	[SerializeField]
	private GameObject missionBack;

	private bool isAvatarActivated = false;
	/// <summary>
	/// missionBack is toggled only when the value changes; because the field starts false, setting
	/// false first never touches missionBack.
	/// </summary>
	private bool IsAvatarActivated
	{
		get { return isAvatarActivated; }
		set
		{
			if (isAvatarActivated != value)
			{
				isAvatarActivated = value;
                missionBack.SetActive(!value);
			}
		}
	}

	private string GetHighScoreGoalDescription(string name)
	{
		string curText = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(BEAT_HI_SCORE_DESCRIPTION_KEY) + "</color>";
		// The user name is uppercased into %tag_user% in its own color.
		curText = curText.Replace("%tag_user%", "<color=\"#0EB0EAAA\">" + name.ToUpper() + "</color>");
		return curText;
	}

    /// <summary>
    /// Only TargetValues[0] fills %tag_target%, so the list must not be empty. With a challenge,
    /// the localized defeat text and the sender's name are appended.
    /// </summary>
    private void UpdateMissionDescription(Mission mission, Challenge targetChallenge = null)
    {
		string curText = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(mission.Description) + "</color>";
		curText = curText.Replace("%tag_target%", "<color=\"#64B804FF\">" + mission.TargetValues[0].FloatToString() + "</color>");
			
        if (targetChallenge != null)
			curText += " <color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(DEFEAT_KEY) + " " + targetChallenge.fromName + "</color>";
		descrText.text = curText;
    }
	
	private void UpdateBeatHighScoreDescription(string name)
	{
		descrText.text = GetHighScoreGoalDescription(name);
	}

    private void SetUpMissionContent()
    {
		// The title's %tag_target% is replaced by the current node.
		titleText.text = LocalisationManager.Instance.GetTextByKey(MISSION_TITLE_KEY).Replace("%tag_target%", Profile.Instance.CurrentNode.ToString());
        IsAvatarActivated = false;
        UpdateMissionDescription(MissionManager.Instance.CurrentMission);
		missionIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Game, MissionManager.Instance.CurrentMission.MissionIconName);
    }
	
    /// <summary>
    /// Unlike the mission path, this path leaves the icon as it was.
    /// </summary>
    private void SetUpChallengeContent()
    { 
		Challenge challenge = ChallengeManager.Instance.ActiveChallenge;

		string title = LocalisationManager.Instance.GetTextByKey(CHALLENGE_TITLE_KEY);
		
        titleText.text = title;
        IsAvatarActivated = true;

		UpdateMissionDescription(ChallengeManager.Instance.ActiveChallenge.AttachedMission, challenge);
    }

	private void SetUpBeatHighScoreContent()
	{
		titleText.text = LocalisationManager.Instance.GetTextByKey(BEAT_HI_SCORE_TITLE_KEY);
        IsAvatarActivated = true;

        // Reads the user whose score is the goal, so it must be set before the panel opens.
        User user = LeaderboardManager.Instance.GoalReachedUser.user;
        UpdateBeatHighScoreDescription(user.Name);
	}
	
		

    
    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler while the
        // object is active and none once it is disabled.
        preGameUI.OnOpen += ResetGoalView;
    }
    
    private void OnDisable()
    {
        preGameUI.OnOpen -= ResetGoalView;
    }
	
	private void ResetGoalView(BaseUI ui) 
	{
		switch (GameModeManager.Instance.gameMode)
		{
			case GameModeManager.GameMode.mark:
                // Once all of a node's stars are earned, the goal switches to beating a high
                // score.
                if (MissionManager.Instance.CurrentMission.CurrentEarnStars < MissionManager.STARS_PER_NODE)
				{
				    SetUpMissionContent();
				}
				else
				{
					SetUpBeatHighScoreContent();
				}
				break;
			case GameModeManager.GameMode.endless:
				break;
			case GameModeManager.GameMode.challenge:
				SetUpChallengeContent();
				break;
		}
	}
}
