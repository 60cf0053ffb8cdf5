/*
 * Shows a timed message each time the actor's passed distance reaches the next value in
 * milestones. Checks run only while a run is active: a run start resets the index and enables
 * checks, a full hit pauses them and a resurrection resumes them. OnSceneLoaded must run before
 * checks can happen, since it fetches the actor and allows messages only when a text mesh is set.
 */
using System.Collections;
using UnityEngine;

public class MilestonesManager : MonoBehaviour
{
    [SerializeField] int[] milestones;
    [SerializeField] tk2dTextMesh message;

    [SerializeField] float timeToShowMessage = 3f;
    [SerializeField] TweenPosition showTween;

    Actor actor;

    int CurrentMilestone
    {
        get 
        {
            // Past the last milestone this returns int.MaxValue, so no further message fires.
            if (currentMilestoneIndex >= milestones.Length) return int.MaxValue;
            return milestones[currentMilestoneIndex]; 
        }
    }

    int currentMilestoneIndex = 0;

    bool checkDistance = false;
    bool canBeShowed;

    void OnSceneLoaded()
    {
        actor = SingletonMonoBehaviour<Actor>.Instance;
        canBeShowed = message != null;
    }

    void OnEnable()
    {
        Actor.RunStartedEvent += Actor_RunStartedEvent;
        Actor.FullHitEvent += Actor_FullHitEvent;
        Actor.ResurrectEvent += Actor_ResurrectEvent;
    }

    void OnDisable()
    {
        Actor.RunStartedEvent -= Actor_RunStartedEvent;
        Actor.FullHitEvent -= Actor_FullHitEvent;
        Actor.ResurrectEvent -= Actor_ResurrectEvent;
    }


    void Update()
    {
        if (checkDistance && canBeShowed)
        {
            UpdateMilestones();
        }
    }

    void UpdateMilestones()
    {
        // At most one milestone fires per frame; a jump past two values shows the second one on
        // the next frame.
        if (actor.PassedDistance >= CurrentMilestone)
        {
            StartCoroutine(ShowMessageCoroutine($"Passed milestone : {CurrentMilestone}"));
            currentMilestoneIndex++;
        }
    }

    void Actor_RunStartedEvent()
    {
        currentMilestoneIndex = 0;
        checkDistance = true;
    }

    void Actor_FullHitEvent()
    {
        checkDistance = false;
    }

    void Actor_ResurrectEvent()
    {
        checkDistance = true;
    }

    IEnumerator ShowMessageCoroutine(string messageToShow)
    {
        message.text = messageToShow;
        // The tween jumps to its end state to show the message and returns to its begin state
        // after timeToShowMessage.
        showTween.SetEndState(0f, null);
        yield return new WaitForSeconds(timeToShowMessage);
        showTween.SetBeginState();
    }
}
