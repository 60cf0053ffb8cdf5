/*
 * Shows one flag label per score-challenge state on the result screen and writes ScoreValue into
 * both the red and blue flag score texts. A state picks its label from flagRootControl by the
 * state's integer value, so the array order has to follow the enum order. Assigning CurrentState
 * applies a state at once and hides the other labels immediately. SwitchState instead hides the
 * previous label with Hide and shows the new one, after refreshing the improve label's icon, text
 * and back board. UpdateChallengeReward only fills and resizes the reward label once the state is
 * ChallengeWon.
 */
using UnityEngine;
using ScoreChallengeState = myScoreChallengeState;

public class GUIResultScoreChallengeControl : GUIControl
{
    /// <summary>
    /// Padding added to a label's measured width when sizing its back board, times 2 normally and
    /// times 4 on retina; an improve label 100 wide gets a board 180 wide, or 260 on retina.
    /// </summary>
    private const float IMPROVE_LABEL_BACK_BOARD_OFFSET = 40f;
    private const float CHALLENGE_REWARD_LABEL_BACK_BOARD_OFFSET = 27f;

    private ScoreChallengeState currentState;
    private int scoreValue;

    [SerializeField]
    private tk2dTextMesh redFlagScoreText;
    [SerializeField]
    private GUIPriceWithIcon improveLabelControl;
    [SerializeField]
    private tk2dSlicedSprite improveLabelBack;

    [SerializeField]
    private tk2dTextMesh blueFlagScoreText;
    [SerializeField]
    private GUIPriceWithIcon challengeLabelControl;
    [SerializeField]
    private tk2dSlicedSprite challengeLabelBack;

    [SerializeField]
    private GUIControl[] flagRootControl;

    public int ScoreValue
    {
        get
        {
            return scoreValue;
        }
        set
        {
            // Texts are rewritten only on a change, so assigning the value already held, including
            // 0 on a fresh instance, leaves the score texts untouched.
            if (value != this.ScoreValue)
            {
                scoreValue = value;
                UpdateScoreValue();
            }
        }
    }

    public ScoreChallengeState CurrentState
    {
        get
        {
            return currentState;
        }
        set
        {
            currentState = value;

            // In ChallengeWon every flag, the mapped one included, is hidden immediately; in any
            // other state the mapped flag is shown and all others are hidden immediately.
            var isWon = currentState == ScoreChallengeState.ChallengeWon;
            GUIControl activeLabel = GetFlagRootControlByState(currentState);
            if (!isWon)
            {
                activeLabel.Show();
            }

            for (int i = 0; i < flagRootControl.Length; i++)
            {
                GUIControl flag = flagRootControl[i];
                if (flag != activeLabel || isWon)
                {
                    flag.HideImmediately();
                }
            }
        }
    }

    private tk2dTextMesh RedFlagScoreText
    {
        get
        {
            return redFlagScoreText;
        }
    }

    private tk2dTextMesh BlueFlagScoreText
    {
        get
        {
            return blueFlagScoreText;
        }
    }

    private GUIPriceWithIcon ImproveLabelControl
    {
        get
        {
            return improveLabelControl;
        }
    }

    private tk2dSlicedSprite ImproveLabelBack
    {
        get
        {
            return improveLabelBack;
        }
    }

    public void SwitchState(ScoreChallengeState newState, bool isAnimated)
    {
        // Passing the current state does nothing, so the label is not shown again.
        if (newState != CurrentState)
        {
            // Score texts are refreshed for every target state except the two final outcomes.
            if (newState != ScoreChallengeState.ChallengeWon && 
                newState != ScoreChallengeState.ChallengeLost)
            {
                UpdateScoreValue();
            }

            UpdateImproveState(newState);

            // The old label is looked up before currentState is overwritten; otherwise the new
            // state's label would be the one hidden.
            GUIControl fromActiveLabel = GetFlagRootControlByState(CurrentState);
            fromActiveLabel.Hide();
            GUIControl toActiveLabel = GetFlagRootControlByState(newState);
            toActiveLabel.Show();

            currentState = newState;
        }
    }

    public void ShowCurrentLabel()
    {
        GUIControl activeLabel = GetFlagRootControlByState(CurrentState);
        activeLabel.Show();
    }

    /// <summary>
    /// Sets the reward text and widens the back board to the text width plus padding, e.g. 60 + 27
    /// * 2 = 114 on non-retina; the board keeps its height.
    /// </summary>
    public void UpdateChallengeReward(int rewardAmount)
    {
        if (CurrentState == ScoreChallengeState.ChallengeWon)
        {
            challengeLabelControl.SetPrice(rewardAmount.ToString(), false);
            challengeLabelBack.dimensions = new Vector2(
                challengeLabelControl.ControlSize + CHALLENGE_REWARD_LABEL_BACK_BOARD_OFFSET * (tk2dSystem.IsRetina ? 4f : 2f),
                challengeLabelBack.dimensions.y);
        }
    }

    /// <summary>
    /// Clamps the state's integer value to the last index, so with three flags every state value of
    /// 2 or more maps to the third flag; an empty array gives null.
    /// </summary>
    private GUIControl GetFlagRootControlByState(ScoreChallengeState state)
    {
        GUIControl result = null;

        if (flagRootControl.Length > 0)
        {
            result = flagRootControl[Mathf.Min((int)state, flagRootControl.Length - 1)];
        }

        return result;
    }

    private void UpdateImproveState(ScoreChallengeState state)
    {
        // Relies on enum order: only ImproveHighScore and the states declared after it count as
        // improve states.
        if (state >= ScoreChallengeState.ImproveHighScore)
        {
            var label = string.Empty;
            var iconSprite = string.Empty;

            switch (state)
            {
                case ScoreChallengeState.ImproveHighScore:
                    {
                        iconSprite = "icon_result_new_high_score";
                        label = "gui.result.score.new.highscore";
                    }
                    break;
                case ScoreChallengeState.ImproveLevelComplete:
                    {
                        iconSprite = "icon_result_level_complete";
                        label = "gui.result.score.level.complete";
                    }
                    break;
                case ScoreChallengeState.ImproveStarResult:
                    {
                        iconSprite = "icon_result_improved";
                        label = "gui.result.score.improved.result";
                    }
                    break;
                default:
                    // An unhandled improve state is logged, and the empty icon and text are still
                    // applied below.
                    CustomDebug.LogError("Invalid state for improve result");
                    break;
            }

            ImproveLabelControl.PriceIcon.SetSprite(iconSprite);
            ImproveLabelControl.SetPrice(label, false);
            ImproveLabelBack.dimensions = new Vector2(
                ImproveLabelControl.ControlSize + IMPROVE_LABEL_BACK_BOARD_OFFSET * (tk2dSystem.IsRetina ? 4f : 2f), 
                ImproveLabelBack.dimensions.y);
        }
    }

    private void UpdateScoreValue()
    {
        RedFlagScoreText.text = this.ScoreValue.ToString();
        BlueFlagScoreText.text = this.ScoreValue.ToString();
    }
}
