/*
 * Fills the pre-game goal panel according to the game mode. In mark mode it shows the node's
 * mission until all stars for the node are earned, then a beat-the-high-score goal with that
 * user's avatar and score. Challenge mode shows the challenge's mission together with the
 * challenger's avatar and name. Endless mode leaves the panel as it is. Descriptions are
 * localised, coloured with inline color tags, have their placeholders filled in and are then
 * upper-cased.
 */
using UnityEngine;

public class PreGameGoalView : MonoBehaviour {

	private const string MISSION_TITLE_KEY = "gui.lobby.label.yourGoal";
	private const string CHALLENGE_TITLE_KEY = "gui.lobby.challengegoal";
	private const string DEFEAT_KEY = "mission.challenge.beat";
	private const string BEAT_HI_SCORE_TITLE_KEY = "gui.lobby.label.beatHighScore";
	private const string BEAT_HI_SCORE_DESCRIPTION_KEY = "gui.lobby.label.beatHighScoreWithName";
	/// <summary>
	/// Gap kept between the description text and the high-score value on the same row.
	/// </summary>
	private const float BEAT_HIGH_SCORE_MESSAGE_OFFSET = 10.0f;

	
	[SerializeField]
	private tk2dTextMesh titleText;
	[SerializeField]
	private tk2dTextMesh descrText;
	[SerializeField]
	private tk2dSprite missionIcon;
	[SerializeField]
	private GameObject missionBack;
	[SerializeField]
	private MeshRenderer avatar;
	[SerializeField]
	private tk2dTextMesh beatHighScoreValueText;
	[SerializeField]
	private GUILayoutCell descCell;
	private bool isAvatarActivated;
	
	/// <summary>
	/// The avatar and the mission background are mutually exclusive; the setter flips both only
	/// when the value actually changes.
	/// </summary>
	private bool IsAvatarActivated {
		get {
			return isAvatarActivated;
		}
		set {
			if (isAvatarActivated != value) {
				isAvatarActivated = value;
				avatar.gameObject.SetActive(value);
				missionBack.SetActive(!value);
			}
		}
	}
	
	private void OnEnable() {
		
	}
	
	private void OnDisable() {
		
	}
	
	/// <summary>
	/// The flag starts false and the avatar is hidden here, so the setter's change check begins in
	/// a matching state.
	/// </summary>
	private void Awake() {
		avatar.gameObject.SetActive(false);	
	}
	
	/// <summary>
	/// Puts the upper-cased name, in its own colour, in place of %tag_user% and then restores the
	/// grey colour for the rest of the text.
	/// </summary>
	private string GetHighScoreGoalDescription(string name) {
		string updateDesctiption = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(BEAT_HI_SCORE_DESCRIPTION_KEY);
		updateDesctiption = updateDesctiption.Replace("%tag_user%", "<color=\"#0EB0EAAA\">" + name.ToUpper() + "<color=\"#666666FF\">");
		return updateDesctiption;
	}
	
	/// <summary>
	/// Fills %tag_target% from the mission's first target value only. For a challenge, the
	/// localised defeat text and the challenger's name are appended before the whole string is
	/// upper-cased.
	/// </summary>
	private void UpdateMissionDescription(Mission mission, Challenge targetChallenge = null) {
		string updateDesctiption = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(mission.Description); 
		updateDesctiption = updateDesctiption.Replace("%tag_target%", "<color=\"#64B804FF\">" + mission.TargetValues[0].FloatToString() + "<color=\"#666666FF\">");
		if (targetChallenge != null) {
			updateDesctiption = updateDesctiption + " <color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(DEFEAT_KEY) + " " + targetChallenge.fromName;
		}
		descrText.text = updateDesctiption.ToUpper();
	}
	
	private void UpdateBeatHighScoreDescription(string name) {
		descrText.text = GetHighScoreGoalDescription(name).ToUpper();
	}
	
	private void SetUpMissionContent() {
		titleText.text = LocalisationManager.Instance.GetTextByKey(MISSION_TITLE_KEY).Replace("%tag_target%", Profile.Instance.CurrentNode.ToString());
		IsAvatarActivated = false;
		UpdateMissionDescription(MissionManager.Instance.CurrentMission);
		missionIcon.SetSprite(MissionManager.Instance.CurrentMission.MissionIconName);
	}
	
	private void SetUpChallengeContent() {
        Challenge challenge = ChallengeManager.Instance.ActiveChallenge;
		var titleString = LocalisationManager.Instance.GetTextByKey(CHALLENGE_TITLE_KEY);
		titleText.text = titleString;
		IsAvatarActivated = true;
		// The default avatar shows until the challenge's texture callback replaces it.
		avatar.material.mainTexture = User.DefaultAvatar;
        challenge.UserTexture(
			(Texture texture) => {
				avatar.material.mainTexture = texture;	
			}
		);
		
		UpdateMissionDescription(ChallengeManager.Instance.ActiveChallenge.AttachedMission, challenge);
	}
	
	private void SetUpBeatHighScoreContent() {
		titleText.text = LocalisationManager.Instance.GetTextByKey(BEAT_HI_SCORE_TITLE_KEY);
		IsAvatarActivated = true;
        var challenge = LeaderboardManager.Instance.GoalReachedUser.user;
		avatar.material.mainTexture = User.DefaultAvatar;
        challenge.LoadAvatar(
			(Texture texture) => {				
				// The avatar check skips the assignment if this view was destroyed before the load
				// finished.
				if (avatar) {
					avatar.material.mainTexture = texture;		
				}				
			}
		);
		UpdateBeatHighScoreDescription(challenge.Name);
		beatHighScoreValueText.text = LeaderboardManager.Instance.GoalReachedUser.topScore.ToString();
		// Leaves room for the score on the same row: a cell of 400 with a score 60 wide gives a
		// description width of 330.
		descrText.MaxTextLength = descCell.SizeValue - beatHighScoreValueText.CurrentMeshBounds.size.x - BEAT_HIGH_SCORE_MESSAGE_OFFSET;
	}
	
	/// <summary>
	/// Clears the score text and restores the full description width first, so mission and
	/// challenge layouts do not inherit the narrowed width. In mark mode, stars below
	/// STARS_PER_NODE choose the mission layout; otherwise the high-score layout is used.
	/// </summary>
	private void ResetGoalView() {
		beatHighScoreValueText.text = string.Empty;
		descrText.MaxTextLength = descCell.SizeValue;
		switch (GameModeManager.Instance.gameMode) {
			case GameModeManager.GameMode.mark:
				if (MissionManager.Instance.CurrentMission.CurrentEarnStars < MissionManager.STARS_PER_NODE) {
					SetUpMissionContent();
				} else {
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
