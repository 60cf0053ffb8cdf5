/*
 * Shows the next leaderboard user whose score the player is chasing during a run, and switches to
 * the next one as soon as the current score passes theirs. When no higher user remains, it shows
 * the player's own avatar with a high-score message and stops further lookups until a new run or a
 * forced refresh. A static event reports the opponent that was just overtaken.
 */
using System;
using UnityEngine;

public class GUIOpponentControl : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private tk2dTextMesh scoreText;

    [SerializeField]
    private MeshRenderer avatarRenderer;

    [SerializeField]
    private TweenScale scoreTweenScale;
    [SerializeField]
    private TweenScale avatarTweenScale;
    [SerializeField]
    private float scaleDuration;

    [SerializeField]
    private TweenScale changeBounce;
    private const string NEW_HIGHSCORE_MESSAGE = "HIGH SCORE";

    #endregion

    #region Properties

    public User CurrentOpponent
    {
        get;
        private set;
    }

    /// <summary>
    /// Score the player must beat; it is also passed to the leaderboard lookup to find the next
    /// user above it.
    /// </summary>
    private int opponentTopScore;

    /// <summary>
    /// Once set, score changes no longer trigger lookups, because no higher user exists.
    /// </summary>
    private bool isNewHighScoreReached;

    #endregion

    #region Delegates

    /// <summary>
    /// Raised with the outgoing opponent, before the next one is looked up.
    /// </summary>
    public static event Action<User> OnOpponentChanged;

    #endregion

    #region Factory methods
    #endregion

    #region Events
    #endregion

    #region Public methods
    #endregion

    #region Protected methods
    #endregion

    #region Private methods

    private void OnEnable()
    {
        Actor.InitRunEvent += Actor_InitRunEvent;
        Profile.OnCurrentScoreChanged += HandleCurrentScoreChangedEvent;
        LLParseManager.OnLogoutEvent += ForceUpdateOpponentData;
        LeaderboardManager.OnScoreBoardChanged += ForceUpdateOpponentData;
    }

    private void OnDisable()
    {
        Actor.InitRunEvent -= Actor_InitRunEvent;
        Profile.OnCurrentScoreChanged -= HandleCurrentScoreChangedEvent;
        LLParseManager.OnLogoutEvent -= ForceUpdateOpponentData;
        LeaderboardManager.OnScoreBoardChanged -= ForceUpdateOpponentData;
    }

    /// <summary>
    /// Switches only when the score strictly exceeds the opponent's. With an opponent at 500, a
    /// score of 500 gives a difference of 0 and keeps them, while 501 gives −1 and moves on.
    /// </summary>
    private void HandleCurrentScoreChangedEvent()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning && !isNewHighScoreReached)
        {
            var scoreDifference = opponentTopScore - Profile.Instance.CurrentScore;
            if (scoreDifference < 0)
            {
                UpdateOpponentData();
            }
        }
    }

    /// <summary>
    /// Used after a logout or a scoreboard change: it looks up from the current score and updates
    /// without tween animations.
    /// </summary>
    private void ForceUpdateOpponentData()
    {
        isNewHighScoreReached = false;
        opponentTopScore = Profile.Instance.CurrentScore;
        UpdateOpponentData(true);
    }

    private void UpdateOpponentData(bool immediately = false)
    {
        FireOnOpponentChangedEvent(CurrentOpponent);

        CurrentOpponent = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetNextUserFromScoreBoard(opponentTopScore);

        // A null result means no user is above opponentTopScore, so the player holds the high
        // score.
        if (CurrentOpponent != null)
        {
            ChangeOpponentData(CurrentOpponent);
        }
        else
        {
            isNewHighScoreReached = true;
            ResetAvatar();
            SetAvatar(SingletonMonoBehaviour<LeaderboardManager>.Instance.Player);

            scoreText.text = NEW_HIGHSCORE_MESSAGE;

            if (!immediately)
            {
                // The high-score state pulses: ping-pong style at double duration, which
                // ResetTween undoes at the next run start.
                avatarTweenScale.style = Style.PingPong;
                scoreTweenScale.style = Style.PingPong;

                avatarTweenScale.duration = 2 * scaleDuration;
                scoreTweenScale.duration = 2 * scaleDuration;
            }
        }

        if (!immediately)
        {
            ShowTween(avatarTweenScale);
            // The score tween is delayed by the avatar tween's duration, so the two pop in one
            // after the other.
            ShowTween(scoreTweenScale, avatarTweenScale.duration);
        }
    }

    private void ChangeOpponentData(User opponent)
    {
        opponentTopScore = opponent.TopScore;
        scoreText.text = opponentTopScore.ToString();

        changeBounce.SetBeginStateImmediately();
        changeBounce.SetEndState();

        ResetAvatar();
        SetAvatar(opponent);
    }

    private void SetAvatar(User user)
    {
        if (user != null)
        {
            // The avatar loads asynchronously, so the renderer is checked again when the texture
            // arrives.
            user.LoadAvatar(delegate(Texture texture)
            {
                if (avatarRenderer != null)
                {
                    avatarRenderer.material.mainTexture = texture;
                }
            });
        }
    }

    private void ResetAvatar()
    {
        avatarRenderer.material.mainTexture = User.DefaultAvatar;
    }

    /// <summary>
    /// Plays toward the end state and then returns to the begin state when it finishes.
    /// </summary>
    private void ShowTween(TweenScale tweenScale, float delay = 0)
    {
        tweenScale.SetEndState(delay);
        tweenScale.SetOnFinishedDelegate(
            delegate
            {
                tweenScale.SetBeginState();
            });
    }

    private void ResetTween(TweenScale tweenScale)
    {
        tweenScale.duration = scaleDuration;
        tweenScale.style = Style.Once;

        tweenScale.SetBeginState();
    }

    private void FireOnOpponentChangedEvent(User nextOpponent)
    {
        if (OnOpponentChanged != null)
        {
            OnOpponentChanged(nextOpponent);
        }
    }

    /// <summary>
    /// A new run restarts the search from 0, so the first opponent is the lowest-scored user above
    /// zero.
    /// </summary>
    void Actor_InitRunEvent()
    {
        isNewHighScoreReached = false;
        opponentTopScore = 0;
        UpdateOpponentData();

        ResetTween(avatarTweenScale);
        ResetTween(scoreTweenScale);
    }

    #endregion

    #region Inner and Anonymous classes
    #endregion
}
