/*
 * Fills a mission description label in one of three modes. These are the current mission's text
 * with its target value, a beat-high-score message naming a user, or a goal-reached state that
 * hides the text. Show always refreshes from MissionManager's current mission before the base show
 * runs.
 */
using UnityEngine;
using PathologicalGames;

public class GUIMissionDescriptionControl : GUIControl
{

	const string HIGH_SCORE_TEMPLATE = "gui.pause.beathighscore";
	[SerializeField] tk2dSprite missionIcon;
	[SerializeField] tk2dTextMesh description;
	[SerializeField] GameObject missionPointerNode;
	[SerializeField] GameObject goalReachedNode;

	public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay = 0, bool callInvokes = true)
	{
		Mission m = MissionManager.Instance.CurrentMission;
		SetDescriptionForMission(m);
		base.Show(onFinished, immediately, delay, callInvokes);
	}



	public void SetDescriptionForMission(Mission m)
	{
		if (missionIcon != null)
		{
			missionIcon.SetSprite(m.MissionIconName);
		}
		// The localised text is opened with a body color tag.
		string desc = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(m.Description);
		// The %tag_target% placeholder becomes the next target value in a second color. The whole
		// string, tags included, is upper-cased.
		description.text = desc.Replace("%tag_target%", "<color=\"#439A04AA\">" + m.NextTargetValue.FloatToString()).ToUpper();

		if (missionPointerNode != null)
		{
			missionPointerNode.SetActive(true);
		}
		if (goalReachedNode != null)
		{
			goalReachedNode.SetActive(false);
		}
	}

	public void SetDescriptionForHighScoreGoal(string name)
	{
		if (missionPointerNode != null)
		{
			missionPointerNode.SetActive(true);
		}
		if (goalReachedNode != null)
		{
			goalReachedNode.SetActive(false);
		}
		// Re-enables the label that SetGoalReachedDescription hides.
		description.gameObject.SetActive(true);
		string desc = LocalisationManager.Instance.GetTextByKey(HIGH_SCORE_TEMPLATE);
		// The name is wrapped in its own color and followed by the body color again, so the text
		// after it returns to the body color.
		desc = "<color=\"#666666FF\">" + desc.Replace("%tag_user%", "<color=\"#0EB0EAAA\">" + name + "<color=\"#666666FF\">" );
		description.text = desc.ToUpper();
	}

	public void SetGoalReachedDescription()
	{
		if (missionPointerNode != null)
		{
			missionPointerNode.SetActive(false);
		}
		if (goalReachedNode != null)
		{
			goalReachedNode.SetActive(true);
		}
		// Only the label is hidden here; the goal-reached node stands in for it.
		description.gameObject.SetActive(false);

	}
}
