using UnityEngine;

public class GuideManager : SingletonMonoBehaviour<GuideManager>
{
	private const string FINISH_KEY = "GuideFinished_";

	public readonly int FIRST_GAME_GUIDE_ID = 1;
	public readonly int HERO_UPGRADE_GUIDE_ID = 2;

	[SerializeField]
	private GameObject handPrefab;

	private int currentGuideId;
	private GameObject hand;

	public bool IsFinish(int guideId)
	{
		return CustomPlayerPrefs.GetBool(FINISH_KEY + guideId);
	}

	public void SetFinish(int guideId)
	{
		CustomPlayerPrefs.SetBool(FINISH_KEY + guideId, true, true);
	}

	public bool IsPlayGuide()
	{
		return currentGuideId != 0;
	}

	public bool IsEndGuide()
	{
		return IsFinish(FIRST_GAME_GUIDE_ID) && IsFinish(HERO_UPGRADE_GUIDE_ID);
	}

	public void TryShowGuide(int guideId, GameObject screen, GameObject target, bool showHand, GameObject tweener, bool playTweener = true)
	{
		if (IsFinish(guideId))
		{
			return;
		}
		HideHand();
		currentGuideId = guideId;
		if (showHand && handPrefab != null && target != null)
		{
			hand = Instantiate(handPrefab, target.transform, false);
		}
		if (playTweener && tweener != null)
		{
			foreach (UITweener tween in tweener.GetComponents<UITweener>())
			{
				tween.PlayForward();
			}
		}
	}

	// a one-step guide ends when its button is used; the first-game guide runs over several screens and ends with SetFinish
	public void TryHideGuide()
	{
		if (currentGuideId != 0 && currentGuideId != FIRST_GAME_GUIDE_ID)
		{
			SetFinish(currentGuideId);
		}
		currentGuideId = 0;
		HideHand();
	}

	private void HideHand()
	{
		if (hand != null)
		{
			Destroy(hand);
			hand = null;
		}
	}
}
