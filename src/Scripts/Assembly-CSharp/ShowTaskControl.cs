/*
 * Fills a lobby mission panel each time the owning BaseUI opens, through an OnOpen subscription
 * held while enabled. In mark mode it shows the reward, stars, target values, description and the
 * completed or incomplete ribbon for the current mission. In challenge mode it shows portraits and
 * the active challenge's mission description. Other modes leave the panel as it was. The skip
 * handler buys the mission and animates a star, and the play handler removes the active challenge
 * in challenge or endless play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTaskControl : MonoBehaviour
{
	private const string STAR_SPRITE_DISABLED = "icon_star_lobby_disabled";

	private const string REWARD_KEY = "gui.lobby.reward_label";

	private const string REWARD_COMPLETED_KEY = "gui.lobby.reward_label_completed";

	private const string PLAY_KEY = "gui.lobby.button.play";

	private const string ACCEPT_KEY = "gui.lobby.button.accept";

	private const string RED_FLAG = "frame_ribbon_small_red";

	private const string GREEN_FLAF = "frame_ribbon_small_green";

	private const float SHOW_STAR_TIME = 0.15f;

	private const float REDIRECT_TO_MAP_DELAY = 0.6f;

	private const float SHOW_SCREEN_DELAY = 0.07f;

	[SerializeField]
	private BaseUI ui;

	[SerializeField]
	private GameObject starsArea;

	[SerializeField]
	private GameObject portraisArea;

	[SerializeField]
	private Image rewardSprite;

	[SerializeField]
	private Text missionDescription;

	[SerializeField]
	private Image[] starSprites;

	[SerializeField]
	private Text[] targetValues;

	[SerializeField]
	private GameObject tick_icon;

	[SerializeField]
	private GameObject greenObj;

	[SerializeField]
	private GameObject redObj;

	private readonly Color EARNED_REWARD_COLOR = new Color(1f, 1f, 1f, 0.3f);

	private void OnEnable()
	{
		// Pairing this with the removal in OnDisable keeps one handler per enable cycle.
		ui.OnOpen += OnShow;
	}

	private void OnDisable()
	{
		ui.OnOpen -= OnShow;
	}

	public void OnShow(BaseUI ui)
	{
		UpdateMissionInfo();
	}

	private IEnumerator SkipCoroutine()
	{
		// Input is disabled while a copy of the first star scales up from zero over 0.15 s over
		// that star, and is restored after 0.6 s.
		tk2dUIManager.Instance.InputEnabled = false;
		Image sprite = starSprites[0];
		Image spriteCopy = Object.Instantiate(sprite);
		Transform spriteCopyTransform = spriteCopy.transform;
		spriteCopyTransform.parent = sprite.transform.parent;
		spriteCopyTransform.position = sprite.transform.position;
		spriteCopyTransform.localScale = Vector3.zero;
		spriteCopy.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, "map_star_default");
		TweenScale.SetScale(spriteCopy.gameObject, Vector3.one, SHOW_STAR_TIME);
		yield return new WaitForSeconds(REDIRECT_TO_MAP_DELAY);
		tk2dUIManager.Instance.InputEnabled = true;
	}

	private void UpdateMissionInfo()
	{
		switch (GameModeManager.Instance.gameMode)
		{
		case GameModeManager.GameMode.mark:
			SetMissionInfo();
			break;
		case GameModeManager.GameMode.challenge:
			SetChallengeInfo();
			break;
		}
	}

	private void SetMissionInfo()
	{
		starsArea.SetActive(true);
		if (portraisArea != null)
		{
			portraisArea.SetActive(false);
		}
		this.rewardSprite.gameObject.SetActive(true);
		Mission currentMission = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission;
		// Takes the reward from the level entry before the current node, clamped at 0: node 5 uses
		// entry 4, and nodes 0 and 1 both use entry 0.
		string rewardSprite = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].NodeReward.RewardSprite;
		this.rewardSprite.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, rewardSprite);
		for (int i = 0; i < starSprites.Length; i++)
		{
			// The first EarnStars stars get the earned sprite; with 3 stars and 2 earned, the last
			// one is shown as disabled.
			if (i < currentMission.EarnStars)
			{
				starSprites[i].sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, "map_star_default");
			}
			else
			{
				starSprites[i].sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, "icon_star_lobby_disabled");
			}
		}
		// Indexes targetValues by the mission's count, so the array must be at least that long.
		for (int j = 0; j < currentMission.TargetValues.Count; j++)
		{
			targetValues[j].text = currentMission.TargetValues[j].ToString();
		}
		SetMissionDescription(currentMission);
		// Only a mission with every star earned shows the tick and the green ribbon; any other
		// count shows the red ribbon.
		if (currentMission.EarnStars == starSprites.Length)
		{
			tick_icon.SetActive(true);
			greenObj.SetActive(true);
			redObj.SetActive(false);
		}
		else
		{
			tick_icon.SetActive(false);
			greenObj.SetActive(false);
			redObj.SetActive(true);
		}
	}

	private void SetChallengeInfo()
	{
		starsArea.SetActive(false);
		if (portraisArea != null)
		{
			portraisArea.SetActive(true);
		}
		rewardSprite.gameObject.SetActive(false);
		SetMissionDescription(SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.AttachedMission);
	}

	private void SetMissionDescription(Mission currentMission)
	{
		if (missionDescription != null)
		{
			// The localized title with %tag_target% replaced by the current node is followed by
			// the localized description, whose %tag_target% becomes the first target value in a
			// yellow color tag with no decimals (25.0 shows as 25); the mission needs at least one
			// target.
			string textByKey = LocalisationManager.Instance.GetTextByKey(currentMission.Description);
			missionDescription.text = LocalisationManager.Instance.GetTextByKey("gui.Mission.Title").Replace("%tag_target%", Profile.Instance.CurrentNode.ToString()) + textByKey.Replace("%tag_target%", "<color=\"#FFFF00FF\">" + currentMission.TargetValues[0].ToString("F0") + "</color>");
		}
	}

	private void HandlerBackButtonOnClick()
	{
	}

	private void HandlerSkipButtonOnClick()
	{
		if (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.TryBuy())
		{
			// The star animation runs only when the purchase succeeds.
			StartCoroutine(SkipCoroutine());
		}
	}

	private void HandlerPlayButtonOnClick()
	{
		// Removes the active challenge when a challenge is activated or the mode is endless.
		if (SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated || GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
		{
			ChallengeManager instance = SingletonMonoBehaviour<ChallengeManager>.Instance;
			List<Challenge> list = new List<Challenge>();
			list.Add(SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge);
			instance.RemoveChallenges(list);
		}
	}
}
