/*
 * Toggles the bot's shadow between resting just above the ground and following height changes with
 * no offset.
 */
using UnityEngine;

public class BotAnimationEventHandler : MonoBehaviour
{
	public Shadow botShadow;

	public void MoveShadowOnGround()
	{
		botShadow.isHeightChangable = false;
		botShadow.shadowOffset = new Vector3(0f, 0.001f, 0f);
	}

	public void StartIntro()
	{
		botShadow.isHeightChangable = true;
		botShadow.shadowOffset = new Vector3(0f, 0f, 0f);
	}
}
