/*
 * Animates a rig on the map screen together with the outfit animators collected from it, sending
 * each reset, trigger and action id to the rig and to every collected outfit. On entering idle,
 * any calls already scheduled for this object are cancelled, and a new action is set five seconds
 * later. The action alternates between ids 1 and 2: after PlayStartActionAfterAppearOnMap sets 1,
 * the next idle picks 2, then 1, and so on.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapBuddyRigController : CharacterBehaviour
{
    private const int START_ACTION_ID = 1;
    private const int ACTION_A_ID = 2;
    private const float animationDelay = 5f;
    
    private GameObject rigRoot;
    private int lastActionID = ACTION_A_ID;

    private List<Animator> currentAnimatedOutfits = new List<Animator>();
    
    /// <summary>
    /// Adds only outfits flagged AnimatedInShop to the list, which is appended to rather than
    /// replaced, and then sends Reset to the rig.
    /// </summary>
    public void CollectAnimatedOutfits(GameObject rigRoot)
    {
        var animatedOutfits = rigRoot.GetComponentsInChildren<AnimatedOutfit>();

        foreach (var animatedOutfit in animatedOutfits)
        {
            if (animatedOutfit.AnimatedInShop)
            {
                currentAnimatedOutfits.Add(animatedOutfit.Animator);
            }
        }

        Rig.Animator.SetTrigger(Actor.Instance.ResetHash);
    }
    
    public void SetBuddyAppearState()
    {
        Rig.Animator.ResetTrigger(Actor.Instance.ResetHash);
        Rig.Animator.SetTrigger(Actor.Instance.AppearOnMapHash);
    }

    public void SetBuddyDisappearState()
    {
        Rig.Animator.SetTrigger(Actor.Instance.DisappearOnMapHash);
    }
    

    /// <summary>
    /// Marks the start action as the last one, so the following idle plays action 2.
    /// </summary>
    protected void PlayStartActionAfterAppearOnMap()
    {
        Rig.Animator.SetTrigger(Actor.Instance.ResetOnMapHash);
        foreach (var animator in currentAnimatedOutfits)
        {
            animator.SetTrigger(Actor.Instance.ResetOnMapHash);
        }
        lastActionID = START_ACTION_ID;
    }
    
    /// <summary>
    /// Cancelling first leaves at most one delayed action pending when idle is entered repeatedly.
    /// The id is chosen now, from the last action played.
    /// </summary>
    protected void OnEnterIdleState()
    {
        int animationState = (lastActionID == START_ACTION_ID) ? ACTION_A_ID : START_ACTION_ID;

        Scheduler.Instance.UnscheduleAllMethodForTarget(this);
        Scheduler.Instance.CallMethodWithDelay(this, delegate
        {
            SetAnimationState(animationState);
        }, animationDelay);
    }

    /// <summary>
    /// Sends the same action id and EnterInAction trigger to the rig and to each outfit, then
    /// records the id for the next idle choice.
    /// </summary>
    private void SetAnimationState(int animationState)
    {
        Rig.Animator.SetInteger(Actor.Instance.AnimationStateIdHash, animationState);
        Rig.Animator.SetTrigger(Actor.Instance.EnterInActionHash);

        foreach (var animator in currentAnimatedOutfits)
        {
            animator.SetInteger(Actor.Instance.AnimationStateIdHash, animationState);
            animator.SetTrigger(Actor.Instance.EnterInActionHash);
        }
        lastActionID = animationState;
    }
}
