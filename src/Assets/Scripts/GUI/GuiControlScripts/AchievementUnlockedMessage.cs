/*
 * Shows an in-game achievement message with its localised text, a sound and the currency reward
 * whenever an achievement is earned during a run.
 */
using UnityEngine;

public class AchievementUnlockedMessage: UnityEngine.MonoBehaviour
{
	private const string REWARD_MESSAGE_KEY = "gui.achievement.reward";

	private void OnEnable()
	{
		Achievement.OnEarned += new System.Action<Achievement> (Achievement_OnEarned);
	}

	private void OnDisable()
	{
		// A fresh delegate still removes the subscription, because delegates with the same target
		// and method compare equal.
		Achievement.OnEarned -= new System.Action<Achievement> (Achievement_OnEarned);
	}

	void UpdateContent(Achievement achievement, InGameMessageAchievement mes)
	{
		string achievementMessage = LocalisationManager.Instance.GetTextByKey (achievement.Description);
		// The placeholder takes the attached mission's first target value, so the mission needs at
		// least one target value.
		string replacedAchievementMessage = achievementMessage.Replace("%tag_target%", achievement.AttachedMission.TargetValues[0].FloatToString());
		mes.Message.text = replacedAchievementMessage.ToUpper(); 

		string rewardMessage = LocalisationManager.Instance.GetTextByKey (REWARD_MESSAGE_KEY);
		string replacedRewardMessage = rewardMessage.Replace("%tag_target%", achievement.Reward.ToString());

		// Any currency other than coins gets the gems icon; a missing sprite is only logged and
		// the message still shows.
		string spriteName = achievement.CurrencyType == InGameCurrencyType.Coins ? "coins_store" : "gems_store";
		mes.PriceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency ,spriteName);
		if(mes.PriceWithIcon.PriceIcon.sprite == null)
		{
			Debug.LogError(" spriteName null error: " + spriteName);
		}
		
		mes.PriceWithIcon.IsIconHidden = false;
		mes.PriceWithIcon.SetPrice(replacedRewardMessage);
	}
	
	void Achievement_OnEarned (Achievement achievement)
	{
		// Achievements earned outside the running state show nothing.
		if(GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
			InGameMessageInfo messageInfo = SingletonMonoBehaviour<InGameMessageController>.Instance.CreateMessageWithType(InGameMessageType.Achievement);
			if(messageInfo != null)
			{
				UpdateContent(achievement, messageInfo as InGameMessageAchievement);
				SoundsManager.Play("AchievementUnlocked");		
				SingletonMonoBehaviour<InGameMessageController>.Instance.ShowMessage(messageInfo);
			}
		}
	}
}
