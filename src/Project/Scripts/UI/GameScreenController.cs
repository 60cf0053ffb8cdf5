/*
 * Keeps the in-run HUD counters for score, coins, gems and the distance to the high score in step
 * with Profile, and bounces the score and coin displays on notable events. OnEnable subscribes to
 * the Profile and gameplay events, resets the counters for a new run and captures the high score.
 * Each Profile change event then pushes the new value into its DynamicCounter, and score changes
 * also update the high-score indicator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScreenController : MonoBehaviour
{
    [SerializeField] private Text coinsText;
    [SerializeField] private Image coinsIcon;

    [SerializeField]
    private DynamicCounter scoreCounter;
    [SerializeField]
    private DynamicCounter highScoreCounter;
    [SerializeField]
    private DynamicCounter coinsCounter;
    [SerializeField]
    private DynamicCounter gemsCounter;

    [SerializeField]
    private TweenScale scoreBounce;
    [SerializeField]
    private TweenScale coinsBounce;

    [SerializeField]
    private GameObject firstFinalChunkConfettiRoot;
    [SerializeField]
    private GameObject secondFinalChunkConfettiRoot;
    [SerializeField]
    private GameObject highScoreObj;
    [SerializeField]
    private Text avatarName;

    [SerializeField]
    private Image m_avaterImage;

    /// <summary>
    /// Read once in OnEnable, so beating the record mid-run does not move the target.
    /// </summary>
    private int highscore;

    /// <summary>
    /// Score and coins start from zero each time the screen is enabled, while gems show the saved
    /// total.
    /// </summary>
    void OnEnable()
    {
        NotificationCenter.Add("OnActivated_" + AbilityType.Dash, BounceScore);
        NotificationCenter.Add("OnActivated_" + AbilityType.AirStrike, BounceScore);

        Profile.OnCurrentCoinsChanged += HandleCurrentCoinsChangedEvent;
        Profile.OnGemsChanged += Handler_Profile_OnGemsChanged;
        Profile.OnCurrentScoreChanged += HandleCurrentScoreChangedEvent;
        ExplosiveLevelComponent.OnMultikillEvent += BounceScore;
        LevelComponentObstacle.OnDestroyedInDash += BounceScore;
        coinsCounter.OnCounterValueChanged += BounceCoins;

        RunStarted();

        highscore = Profile.Instance.HighScore;

        avatarName.text = LLParseManagerOURS.Instance.UserNameStr;
        // The avatar image is optional; the sprite is chosen by the current outfit ID.
        if (null != m_avaterImage)
        {
            m_avaterImage.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Avatar, OutfitViewController.Instance.CurrentOutfitID.ToString());
        }

        // Hidden until a score change finds the run still behind the record.
        highScoreObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Snaps the tween to its start, then targets its end, so each call restarts the bounce even if
    /// one is already playing.
    /// </summary>
    void BounceScore()
    {
        scoreBounce.SetBeginStateImmediately();
        scoreBounce.SetEndState();        
    }

    void BounceCoins()
    {
        coinsBounce.SetBeginStateImmediately();
        coinsBounce.SetEndState();
    }

    /// <summary>
    /// Mirrors the subscriptions made in OnEnable.
    /// </summary>
    void OnDisable()
    {
        Profile.OnCurrentCoinsChanged -= HandleCurrentCoinsChangedEvent;
        Profile.OnGemsChanged -= Handler_Profile_OnGemsChanged;
        Profile.OnCurrentScoreChanged -= HandleCurrentScoreChangedEvent;
        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, BounceScore);
        NotificationCenter.Remove("OnActivated_" + AbilityType.AirStrike, BounceScore);
        ExplosiveLevelComponent.OnMultikillEvent -= BounceScore;
        LevelComponentObstacle.OnDestroyedInDash -= BounceScore;
        coinsCounter.OnCounterValueChanged -= BounceCoins;
    }

    private void RunStarted()
    {
        scoreCounter.SetValue(0, true);
        coinsCounter.SetValue(0, true);
        gemsCounter.SetValue(Profile.Instance.Gems, true);
    }

    private void Handler_Profile_OnGemsChanged()
    {
        gemsCounter.SetValue(Profile.Instance.Gems, false);
    }

    private void HandleCurrentCoinsChangedEvent()
    {
        coinsCounter.SetValue(Profile.Instance.CurrentCoins, false);
    }

    private void HandleCurrentScoreChangedEvent()
    {
        scoreCounter.SetValue(Profile.Instance.CurrentScore, false);
        CheckHighScore();
    }

    /// <summary>
    /// The difference is the number of points still needed to reach the stored high score. For
    /// example, with a high score of 1200 and a score of 900 the counter shows 300; at 1200 or more
    /// the indicator hides.
    /// </summary>
    private void CheckHighScore()
    {
        int difference = highscore - Profile.Instance.CurrentScore;

        if (difference > 0)
        {
            if (!highScoreObj.activeInHierarchy)
                highScoreObj.gameObject.SetActive(true);
            highScoreCounter.SetValue(difference, false);
        }
        else
        {
            highScoreObj.gameObject.SetActive(false);
        }
    }


}
