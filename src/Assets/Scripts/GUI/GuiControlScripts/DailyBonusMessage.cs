/*
 * Shows a daily bonus in-game message each time a letter bonus is collected, titled and coloured
 * by whether the daily bonus is complete.
 */
using UnityEngine;

public class DailyBonusMessage: MonoBehaviour
{
	[SerializeField] Color collectedColor;
	[SerializeField] Color normalColor;

	const string DAILY_BONUS_LOCALISATION_KEY = "gui.hud.dailyBonus";
	const string COLLECTED_LOCALISATION_KEY = "gui.hud.collected";

	private void OnEnable()
	{
		LetterBonus.OnCollected += Letter_OnCollected;
	}

	private void OnDisable()
	{
		LetterBonus.OnCollected -= Letter_OnCollected;
	}

	void Letter_OnCollected ()
	{
		// If the controller returns no message, the collection shows nothing.
		InGameMessageInfo messageInfo = SingletonMonoBehaviour<InGameMessageController>.Instance.CreateMessageWithType(InGameMessageType.DailyBonus);
		if(messageInfo != null)
		{
			InGameMessageDailyBonus bonusMessage = messageInfo as InGameMessageDailyBonus;

			// Once complete, the title switches to the collected text in collectedColor; before
			// that it shows the daily bonus title in normalColor.
			if (SingletonMonoBehaviour<DailyBonusManager>.Instance.IsDailyBonusComplete)
			{
				bonusMessage.TitleText.text = LocalisationManager.Instance.GetTextByKey(COLLECTED_LOCALISATION_KEY);
				bonusMessage.TitleText.color = collectedColor;
			}
			else
			{
				bonusMessage.TitleText.text = LocalisationManager.Instance.GetTextByKey(DAILY_BONUS_LOCALISATION_KEY);
				bonusMessage.TitleText.color = normalColor;
			}

			bonusMessage.SowLetters();
			SingletonMonoBehaviour<InGameMessageController>.Instance.ShowMessage(messageInfo);
		}
	}
}
