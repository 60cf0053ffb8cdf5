/*
 * Pause popup built on the daily bonus popup. It wires the map and settings buttons and repeats
 * the pause voiceover while it is active. Show wraps the finish callback so the goal bar refreshes
 * first. PreShowActions picks which mission description to show, based on whether a challenge is
 * active and how far the current mission has got. Hiding unmutes sounds and sets a cleanup delay
 * before the base hide logic.
 */
using UnityEngine;
using TinyTeam.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class GUIPausePopup : GUIDailyBonusPopup
{
    [SerializeField]
    tk2dUIItem mapButton;
    [SerializeField]
    tk2dUIItem settingsButton;
    [SerializeField]
    GUIMainGoalHudControl goalHudControl;
    [SerializeField]
    GUIMissionDescriptionControl missionDescription;
    protected override void OnEnable ()
    {
        base.OnEnable ();
        mapButton.OnClick += HandleMapButtonClicked;
        settingsButton.OnClick += HandleSettingsButtonClicked;
        // Started by name so the string-based StopCoroutine in OnDisable can stop it.
        StartCoroutine("PlayVoiceoverCoroutine");
    }

    protected override void OnDisable ()
    {
        base.OnDisable ();
        mapButton.OnClick -= HandleMapButtonClicked;
        settingsButton.OnClick -= HandleSettingsButtonClicked;
        StopCoroutine("PlayVoiceoverCoroutine");
    }

    public override void Show (Action<GUIControl> onFinished, bool immediately, bool callInvokes = true)
    {
        // The goal bar is refreshed before the caller's callback, and a null callback is allowed.
        Action<GUIControl> selfAction = delegate(GUIControl obj) {
            goalHudControl.UpdateBarState();
            if(onFinished != null)
                onFinished(obj);
        };
        base.Show (selfAction, immediately, callInvokes);
        
        VoiceoverManager.Instance.Play("pause-open");
 
    }

    /// <summary>
    /// A challenge whose attached mission is not completed this session shows that mission. With no
    /// challenge, a current mission under STARS_PER_NODE stars shows that mission. Every other
    /// case, such as a challenge whose mission was already completed this session, shows the
    /// goal-reached text.
    /// </summary>
    protected override void PreShowActions ()
    {
        bool isChallenge = SingletonMonoBehaviour<ChallengeManager>.Instance.IsChallengeActivated;
        if (isChallenge && !SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.AttachedMission.CompletedInCurrentSesion) {
            missionDescription.SetDescriptionForMission(SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge.AttachedMission);
        } else if(!isChallenge && SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.CurrentEarnStars < MissionManager.STARS_PER_NODE) {
            missionDescription.SetDescriptionForMission(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission);
        } else {
            missionDescription.SetGoalReachedDescription();
        }
    }
    protected override void AfterHideAction ()
    {
        SingletonMonoBehaviour<MusicManager>.Instance.UnMuteSoundsByPausePopUp();
        // cleanupDelay is set before base.AfterHideAction, which may read it.
        cleanupDelay = 5f;
        base.AfterHideAction ();
    }
    void ExitToMapConfirmed ()
    {
        // The container is cleaned before the base close handling runs.
        SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.Clean();
        base.CloseButtonClicked();
    }
    void HandleMapButtonClicked ()
    {
    }

    void HandleSettingsButtonClicked ()
    {
    }

    /// <summary>
    /// Each loop waits the delay the voiceover manager reports, then plays the clip. The loop ends
    /// once the object is inactive in the hierarchy, or when OnDisable stops it.
    /// </summary>
    IEnumerator PlayVoiceoverCoroutine()
    {
        while(gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent("pause-open"));
            VoiceoverManager.Instance.Play("pause-open");
        }
    }
}
