/*
 * Fills the lobby screen each time it is shown. For a normal mission it shows the stars, target
 * values, node reward and energy cost. When a challenge is active it shows the challenge reward
 * and both players' avatars instead. It also decides whether a paid skip is offered, and after a
 * successful skip purchase it plays a short star animation with input disabled. Button handlers
 * are attached in OnEnable and detached in OnDisable. Pressing play during a challenge removes
 * that challenge from ChallengeManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUILobbyScreenController : GUIControl
{
	// ------------ CONSTANTS -------
	const string STAR_SPRITE_DISABLED = "icon_star_lobby_disabled";

	const string REWARD_KEY = "gui.lobby.reward_label";
	const string REWARD_COMPLETED_KEY = "gui.lobby.reward_label_completed";
	
	const string PLAY_KEY = "gui.lobby.button.play";
	const string ACCEPT_KEY = "gui.lobby.button.accept";

	const string RED_FLAG = "frame_ribbon_small_red";
	const string GREEN_FLAF = "frame_ribbon_small_green";
	
	// --- ANIMATION CONSTANTS ---
	const float SHOW_STAR_TIME = 0.15f;
	const float REDIRECT_TO_MAP_DELAY = 0.6f;
	const float SHOW_SCREEN_DELAY = 0.07f;
	
	[SerializeField]
	GameObject starsArea;
	[SerializeField]
	GameObject portraisArea;
	
	[SerializeField]
	tk2dSprite rewardSprite;
	[SerializeField]
	tk2dTextMesh rewardLabel;

	[SerializeField]
	tk2dSprite missionIcon;
	[SerializeField]
	tk2dTextMesh missionDescription;
	
	[SerializeField]
	tk2dSprite[] starSprites;
	[SerializeField]
	tk2dTextMesh[] targetValues;
	
	[SerializeField]
	GUIButtonTextWithObject playButtonWithObject;
	[SerializeField]
	tk2dTextMesh playButton;
	
	[SerializeField]
	tk2dUIItem playBtn;
	
    [SerializeField]
    tk2dUIItem backButton;
	
	[SerializeField]
	tk2dUIItem skipButton;

	[SerializeField]
	GameObject skipButtonRoot;
	
	[SerializeField]
	GUIPriceWithIcon skipPrice;
	
	[SerializeField]
	GUIUserAvatar myAvatar;
	[SerializeField]
	GUIUserAvatar opponentAvatar;
	
	[SerializeField]
	tk2dUIItem switchOutfitButton;

	[SerializeField]
	tk2dSprite rewardFlagSprite;
	[SerializeField]
	tk2dSprite rewardFlagSpriteFlip;

	[SerializeField]
	GameObject tick_icon;
	
	/// <summary>
	/// White at 30% alpha, used to fade the reward sprite once every star is earned.
	/// </summary>
	readonly Color EARNED_REWARD_COLOR = new Color(1.0f, 1.0f, 1.0f, 30.0f / 100.0f);
	[SerializeField]
	GameObject challengeRewardRoot;
	[SerializeField]
	GUIPriceWithIcon challengeReward;
	
	[SerializeField]
	Tweener showHideTween;

	// ------------ UNITY CALLS --------
    private void OnEnable()
    {
        backButton.OnClick += HandlerBackButtonOnClick;
        skipButton.OnClick += HandlerSkipButtonOnClick;
		playBtn.OnClick += HandlerPlayButtonOnClick;
		switchOutfitButton.OnClick += HandlerSwithcOutfitButtonOnClick;
    }

    private void OnDisable()
    {
        backButton.OnClick -= HandlerBackButtonOnClick;
        skipButton.OnClick -= HandlerSkipButtonOnClick;
		playBtn.OnClick -= HandlerPlayButtonOnClick;
		switchOutfitButton.OnClick -= HandlerSwithcOutfitButtonOnClick;
    }
	
    void SetShowScreenDelay()
    {
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.HeroesUI)
        {
        }
    }
	
	// ------------ PUBLIC METHODS -------
    public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        // Mission details refresh on every Show, after the base show has started, so the screen
        // matches the current mission or challenge.
        base.Show(onFinished, immediately, delay, callInvokes);
        UpdateMissionInfo();
    }
	
	// ------------ PRIVATE METHODS -------
	IEnumerator SkipCoroutine()
	{
		// Input stays off for REDIRECT_TO_MAP_DELAY (0.6 s) while the star copy scales from zero
		// to full size over SHOW_STAR_TIME (0.15 s). Input is turned back on only when the
		// coroutine resumes.
		tk2dUIManager.Instance.InputEnabled = false;
		
		tk2dSprite sprite = starSprites[0];
		// A clone placed over the first star is animated instead of the star itself. After the
		// wait, the real star takes the earned sprite and the clone is destroyed.
		tk2dSprite spriteCopy = (tk2dSprite)Instantiate(sprite);
		Transform spriteCopyTransform = spriteCopy.transform;
		spriteCopyTransform.parent = sprite.transform.parent;
		spriteCopyTransform.position = sprite.transform.position;
		spriteCopyTransform.localScale = Vector3.zero;
		spriteCopy.SetSprite("map_star_default");
		
		TweenScale.SetScale(spriteCopy.gameObject, Vector3.one, SHOW_STAR_TIME);
		
		yield return new WaitForSeconds(REDIRECT_TO_MAP_DELAY);
		
		sprite.SetSprite("map_star_default");
		Destroy(spriteCopy.gameObject);
		tk2dUIManager.Instance.InputEnabled = true;
	}
	
	void UpdateSkipButton()
	{
		MissionManager missionManager = SingletonMonoBehaviour<MissionManager>.Instance;
		// The skip is hidden during a challenge, once any star is earned, or while the mission has
		// never been failed. So it appears only after at least one failure with zero stars.
		if((SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated || missionManager.CurrentMission.EarnStars > 0 || missionManager.CurrentMission.MisisonTotalFailedTimes == 0))
		{
			skipButtonRoot.SetActive(false);
		} else {
			PriceTierManager.PriceTier skipPriceTier = SingletonMonoBehaviour<MissionManager>.Instance.MissionSkipPrice;
			string priceString = skipPriceTier.CurrencyAmoount.ToString();
			skipButtonRoot.SetActive(true);
			skipPrice.gameObject.SetActive(true);
			// Any currency other than gems shows the coin icon.
			string spriteName = skipPriceTier.Currency == InGameCurrencyType.Gems ? "gems_store" : "coins_store";
			skipPrice.PriceIcon.SetSprite(spriteName);
			skipPrice.SetPrice(priceString, false);
		}
	}
	
	void UpdateMissionInfo()
	{
		UpdateSkipButton();
		
		if(SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated)
		{
			SetChallengeInfo();
		}
		else
		{
			SetMissionInfo();
		}
	}
	
	void SetMissionInfo()
	{
		starsArea.SetActive(true);
		portraisArea.SetActive(false);
		rewardSprite.gameObject.SetActive(true);
		challengeRewardRoot.SetActive(false);
		playButtonWithObject.IsObjectHidden = false;
		// The play button shows the energy cost of one play next to the PLAY_KEY text.
		playButtonWithObject.IconWithLabelObject.SetPrice(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay.ToString(), false);
		playButtonWithObject.SetText(PLAY_KEY);
		Mission currentMission = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission;
		
		missionIcon.SetSprite(currentMission.MissionIconName);
		
		// The reward comes from the level entry before Profile.CurrentNode, clamped at 0. Nodes 0
		// and 1 both read entry 0, and node 3 reads entry 2.
		string spriteName = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].NodeReward.RewardSprite;
		rewardSprite.SetSprite(spriteName);

		// Stars below EarnStars get the earned sprite. With 2 earned of 3, two stars show as
		// earned and one as disabled.
		for(int i = 0; i < starSprites.Length; i++)
		{
			if(i < currentMission.EarnStars)
			{
				starSprites[i].SetSprite("map_star_default");
			}
			else
			{
				starSprites[i].SetSprite(STAR_SPRITE_DISABLED);
			}
		}
		
		// targetValues needs at least as many labels as the mission has targets, or the indexing
		// throws.
		for(int i = 0; i < currentMission.TargetValues.Count; i++)
		{
			targetValues[i].text = currentMission.TargetValues[i].ToString();
		}
		
		SetMissionDescription(currentMission);
		
		// When EarnStars equals the number of star sprites, the reward switches to its completed
		// look: faded sprite, completed label, green ribbons and a tick.
		if(currentMission.EarnStars == starSprites.Length)
		{
			rewardSprite.color = EARNED_REWARD_COLOR;
			rewardLabel.text = REWARD_COMPLETED_KEY;
			rewardFlagSprite.SetSprite(GREEN_FLAF);
			rewardFlagSpriteFlip.SetSprite(GREEN_FLAF);
			tick_icon.SetActive(true);
		}
		else
		{
			rewardSprite.color = Color.white;
			rewardLabel.text = REWARD_KEY;
			rewardFlagSprite.SetSprite(RED_FLAG);
			rewardFlagSpriteFlip.SetSprite(RED_FLAG);
			tick_icon.SetActive(false);
		}
	}

	void SetChallengeInfo()
	{
		starsArea.SetActive(false);
		portraisArea.SetActive(true);
		rewardSprite.gameObject.SetActive(false);
		challengeRewardRoot.SetActive(true);
		challengeReward.SetPrice(SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.Reward.ToString(), false);
		playButtonWithObject.IsObjectHidden = false;
		playButtonWithObject.SetText(PLAY_KEY);
		missionIcon.SetSprite(SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.AttachedMission.MissionIconName);
		SetMissionDescription(SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.AttachedMission);
		
		// Avatars load through callbacks. Each callback checks that its avatar component still
		// exists, since the Unity object may be destroyed before the texture arrives.
		SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.UserTexture((texture) => {
			if(opponentAvatar) {
				opponentAvatar.UpdateAvatarTexture(texture);
			}
		});
		SingletonMonoBehaviour<LeaderboardManager>.Instance.Player.LoadAvatar((texture) => {
			if(myAvatar) {
				myAvatar.UpdateAvatarTexture(texture);
			}
		});
	}

	void SetMissionDescription(Mission currentMission)
	{
		string tt = LocalisationManager.Instance.GetTextByKey(currentMission.Description);
		// Replaces %tag_target% with the first target value in whole units ("F0"), coloured
		// yellow, then switches back to white. A value of 25.4 shows as "25". This needs at least
		// one target value.
		missionDescription.text = tt.Replace("%tag_target%","<color=\"#FFFF00FF\">"+currentMission.TargetValues[0].ToString("F0")+"<color=\"#FFFFFFFF\">");
	}

    void HandlerBackButtonOnClick()
    {
    }

    void HandlerSkipButtonOnClick()
    {
		// The animation starts only when TryBuy reports the skip as bought.
		if(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.TryBuy())
		{
			StartCoroutine(SkipCoroutine());
		}
	}
	
	void HandlerPlayButtonOnClick()
	{
		if(SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated)
		{
			// The active challenge is wrapped in a one-item list because RemoveChallenges takes a
			// list.
			SingletonMonoBehaviour<ChallengeManager>.Instance.RemoveChallenges(new List<Challenge>() { SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge });
		}
	}

	void HandlerSwithcOutfitButtonOnClick()
	{
	}
}
