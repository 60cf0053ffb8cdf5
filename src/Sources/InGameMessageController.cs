/*
 * Singleton that hands out and shows in-game pop-up messages and queues completed task missions
 * for a TaskItemSimplified display. CreateMessageWithType returns the inspector-linked asset for a
 * type and stores it as CurrentMessage. ShowMessage then tweens it in and schedules HideMessage
 * for after the tween plus timeToShowMessage. Game state changes pause or resume those scheduled
 * hides, and a game reset cancels them and hides the current message at once. Hiding fires
 * OnMessageShown and advances the mission queue.
 */
using System;
using System.Collections.Generic;
using TinyTeam.UI;
using UnityEngine;

public class InGameMessageController : SingletonMonoBehaviour<InGameMessageController>
{
    #region Nested classes

    public static string MISSION_COMPLETE_KEY = "mission.missionComplete";
    public static string SCORE_BEATEN_KEY = "mission.userBeaten";

    [SerializeField] private TaskItemSimplified tim;
    [ResourceLink(typeof(InGameMessageInfo))]
    [SerializeField]
    private List<GUIIngameMessagesResourceLink> resourceMessage;
    /// <summary>
    /// IDs of completed missions that arrived while a message was current. The list is created on
    /// first use and consumed from the front.
    /// </summary>
    private List<int> tms;

    public static event Action<InGameMessageType> OnMessageShown;

    [SerializeField]
    private float timeToShowMessage;

    private InGameMessageInfo CurrentMessage
    {
        get; 
        set;
    }
    #endregion

    #region Public API

    /// <summary>
    /// Setter only. A completed mission goes straight to the display when no message is current;
    /// otherwise its ID is queued.
    /// </summary>
    public Mission TaskMissionData
    {
        set
        {
            Mission mission = value;
            if (mission != null && mission.IsComplete)
            {
                if (CurrentMessage == null)
                {
                    tim.Miss = mission;
                    tim.CallBack += CheckTaskMission;
                }
                else
                {
                    if (tms == null)
                        tms = new List<int>();

                    tms.Add(mission.MissionID);
                }
            }
        }
    }


    /// <summary>
    /// Called with the display when it finishes, or with null after a message hides. It detaches
    /// the callback and shows the next queued mission if that mission is still completed. The head
    /// ID is dropped either way, so a stale ID is skipped.
    /// </summary>
    public void CheckTaskMission(TaskItemSimplified tis)
    {
        if (tis != null)
        {
            tis.CallBack -= CheckTaskMission;
        }

        if (tms != null && tms.Count > 0)
        {
            TaskMission tm = MissionManager.Instance.GetTaskMissionByID(tms[0]);

            if(tm != null && tm.Missiondata.IsCompleted)
            {
                tim.MD = tm;
                tim.CallBack += CheckTaskMission;
            }

            tms.RemoveAt(0);
        }

    }

    #endregion

    #region Mono
    private void OnEnable()
    {
        GameStateMachine.StateChanged += GameStateMachine_StateChanged;
        GameStateMachine.GameResetEvent += GameStateMachine_GameResetEvent;
    }
    private void OnDisable()
    {
        GameStateMachine.StateChanged -= GameStateMachine_StateChanged;
        GameStateMachine.GameResetEvent -= GameStateMachine_GameResetEvent;
    }
    #endregion
    #region Private methods

    public void ShowMissionGoal()
    {
        if (EpicTitlesContainer.Instance.GoalReached != null)
        {
            SoundsManager.Play("MissionAccomplished");
        }
        VoiceoverManager.Instance.Play("mission-completed");

        if (EpicTitlesContainer.Instance.GoalReached != null)
        {
            EpicTitlesContainer.Instance.GoalReached.Play(() => { });
        }
    }

    public void ShowMessage(InGameMessageInfo messageInfo)
    {
        // Shows only while the game is running and the actor is not fully collided; otherwise
        // nothing is scheduled.
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning 
            && !SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
        {
            // Resetting first lets a message already on screen restart its tween from the
            // beginning.
            HideMessageImmediately(messageInfo);
            messageInfo.MessageTween.gameObject.SetActive(true);
            messageInfo.MessageTween.PlayForward();
            messageInfo.IsShown = true;
        
            // For example, a 0.5 s tween plus a timeToShowMessage of 2 s hides the message after
            // 2.5 s.
            var toHide = messageInfo.MessageTween.duration + timeToShowMessage;
            Scheduler.Instance.CallMethodWithDelay(this, () => { HideMessage(messageInfo); }, toHide);
        }
    }

    public InGameMessageInfo CreateMessageWithType(InGameMessageType type)
    {
        // No messages are given out before the profile has passed the first-activity launch state.
        if (Profile.Instance.FirstLaunchState < FirstLaunchStates.UserPassedFirstActivity)
        {
            return null;
        }
        return GeneratedInfo(type);
    }

    private InGameMessageInfo GeneratedInfo(InGameMessageType type)
    {
        // Only one message at a time: any CurrentMessage blocks a new one until ClearMessage
        // resets it.
        if(CurrentMessage != null || (CurrentMessage != null && CurrentMessage.MessageType == type))
        {
            return null;
        }
        
        foreach (var item in resourceMessage)
        {
            if (item.messageType == type)
            {
                // The linked asset itself is returned and remembered, with its scale reset to one.
                InGameMessageInfo igm = item.asset;
                igm.transform.localScale = Vector3.one;
                CurrentMessage = igm;
                return igm;
            }
        }
        return null;
    }

    private void HideMessage(InGameMessageInfo messageInfo)
    {
        if (messageInfo.IsShown)
        {
            messageInfo.MessageTween.PlayReverse();
            // The cleanup runs when the reverse tween finishes: fire the event, deactivate the
            // object, clear the shown flag, then advance the mission queue.
            messageInfo.MessageTween.SetOnFinished(() =>
            {
                FireOnMessageShown(messageInfo.MessageType);
                messageInfo.MessageTween.gameObject.SetActive(false);
                messageInfo.IsShown = false;
                CheckTaskMission(null);
                
            });
        }
    }

    private void HideMessageImmediately(InGameMessageInfo messageInfo)
    {
        if (messageInfo.IsShown)
        {
            messageInfo.MessageTween.ResetToBeginning();
            messageInfo.MessageTween.gameObject.SetActive(false);
            FireOnMessageShown(messageInfo.MessageType);
            messageInfo.IsShown = false;
        }
    }

    /// <summary>
    /// Pause, Resume and Stop act on every method this object has scheduled, which here means the
    /// pending hides.
    /// </summary>
    private void Pause()
    {
        Scheduler.Instance.PauseAllMethodForTarget(this);
    }

    private void Resume()
    {
        Scheduler.Instance.UnpauseAllMethodForTarget(this);
    }

    private void Stop()
    {
        Scheduler.Instance.UnscheduleAllMethodForTarget(this);
        if (CurrentMessage != null)
        {
            HideMessageImmediately(CurrentMessage);
        }
    }

    private void FireOnMessageShown(InGameMessageType messageType)
    {
        if (OnMessageShown != null)
            OnMessageShown.Invoke(messageType);
    }

    private void GameStateMachine_StateChanged(GameState newState)
    {
        // Any state other than running pauses the pending hides.
        if (newState == GameState.IsRunning)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    private void GameStateMachine_GameResetEvent()
    {
        Stop();
    }

    private void Handler_GUIScreenManager_OnScreenWasChangedOldNew(UIScreenIDEnum oldScreenID, UIScreenIDEnum newScreenID)
    {
        if (newScreenID == UIScreenIDEnum.GameOver)
        {
            Stop();
        }
    }

    #endregion

    /// <summary>
    /// Destroys the current message object and clears the reference, so GeneratedInfo can hand out
    /// another message.
    /// </summary>
    internal void ClearMessage()
    {
        if (CurrentMessage != null)
        {
            CurrentMessage.gameObject.SetActive(false);
            DestroyImmediate(CurrentMessage.gameObject);
            CurrentMessage = null;
        }
    }
}
