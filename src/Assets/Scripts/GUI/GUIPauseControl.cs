/*
 * Pauses and resumes a running game. Pausing takes a screenshot of the gameplay camera and opens
 * the pause screens in its callback. Resuming plays a countdown title sequence unless the
 * countdown was skipped, which happens automatically at the start of every run.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPauseControl : SingletonMonoBehaviour<GUIPauseControl>
{

    #region Fields

    private GUIScreen currentGameScreen;
    private float gameScreenInitialShowDelay;

    /// <summary>
    /// Cleared at each run start by Actor_InitRunEvent and set again only through SetNeedCountdown.
    /// </summary>
    private bool needCountdown = true;

    #endregion

    #region Properties

    /// <summary>
    /// Reset to false at the start of every pause attempt, so a rejected call leaves it false.
    /// </summary>
    public bool IsGamePausedImmedietely
    {
        get;
        private set;
    }

    #endregion

    #region Events


    private void OnEnable()
    {
        Actor.InitRunEvent += Actor_InitRunEvent;
    }

    private void OnDisable()
    {
        Actor.InitRunEvent -= Actor_InitRunEvent;
    }

    private void OpenPausePopup()
    {
        List<Camera> cameras = new List<Camera>();
        cameras.Add(SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera());

        SingletonMonoBehaviour<ScreenShotManager>.Instance.MakeScreenShot(cameras, ShopPausePopup);
    }

    #endregion

    #region Public methods

    public void SetNeedCountdown()
    {
        needCountdown = true;
    }

    public void SkipCountdown()
    {
        needCountdown = false;
    }

    void PauseButton_OnClick()
    {
        PauseGame();
    }

    public void PauseGame(bool immedietely = false)
    {
        IsGamePausedImmedietely = false;

        // Pausing is ignored after a full collision or outside the running state.
        if (SingletonMonoBehaviour<Actor>.Instance.isFullCollided ||
            GameStateMachine.Instance.CurrentState != GameState.IsRunning)
        {
            return;
        }

        GameStateMachine.Instance.Pause();
        IsGamePausedImmedietely = immedietely;

        OpenPausePopup();

        SingletonMonoBehaviour<MusicManager>.Instance.MuteSoundsByPausePopUp();

        // Preloads the icons of the title that ResumeGame may run.
        SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.PreloadIcons();
    }

    public void ResumeGame()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
        {
            if (needCountdown)
            {

                if (SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsPaused)
                {
                    SingletonMonoBehaviour<EpicTitlesContainer>.Instance.DashEpic.Run(true);
                }
                else if (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission != null &&
                         SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars < MissionManager.STARS_PER_NODE)
                {
                    SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.Run(true);
                }
                else
                {
                    GUIEpicSequence.CompleteTimer();
                }
            }
            else
            {
                GUIEpicSequence.CompleteTimer();
            }

            IsGamePausedImmedietely = false;
        }
    }

    /// <summary>
    /// Screenshot callback: the screenshot is shown behind the pause screens before they open.
    /// </summary>
    private void ShopPausePopup(int screenId)
    {
        SingletonMonoBehaviour<ScreenShotManager>.Instance.Show();
        UIManager.Get(UIManager.Instance.PauseScreens()).Open(false);
    }

    #endregion

    #region Protected methods
    #endregion

    #region Private methods

    void Actor_InitRunEvent()
    {
        SkipCountdown();
    }



    #endregion

    #region Inner and Anonymous classes
    #endregion
}
