/*
 * Drives the map tutorial hints from the profile's FirstLaunchState. Showing the map advances that
 * state and may reveal a helper finger; hiding it drops the node-opened listener and hides the
 * finger. Both hooks run before the base Show/Hide, and the listener added on show is the one
 * removed on hide.
 */
using UnityEngine;
using System;

public class GUIMapHintsControl : GUIControl
{
    const string FINGER_STATE = "FingerState";

    [SerializeField]
    private MapFingerHints finger;
    [SerializeField]
    private tk2dSprite helperFinger;

    [SerializeField]
    private TweenPosition fingerTween;

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        HintsOnMapOpened();

        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        HintsOnMapClosed();
        
        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    private void SetupHintText()
    {
        FirstLaunchStates fingerState = Profile.Instance.FirstLaunchState;
        
        // The finger is moved to the store only in the MapSecondHint state, and only when its
        // runtime type is MapFingerHintsStore.
        if (fingerState == FirstLaunchStates.MapSecondHint)
        {
            if (finger is MapFingerHintsStore)
            {
                (finger as MapFingerHintsStore).MoveToStore();
            }

            helperFinger.gameObject.SetActive(true);
            fingerTween.enabled = true;
        }
    }

    void HintsOnMapOpened()
    {
        helperFinger.gameObject.SetActive(false);

        FirstLaunchStates fingerState = Profile.Instance.FirstLaunchState;
        // The ordered comparisons rely on FirstLaunchStates values rising as the tutorial
        // progresses, with FullyComplete ending it.
        if(fingerState < FirstLaunchStates.FullyComplete)
        {
            NotificationCenter.Add("FIRST_NODE_OPENED", FirstNodeOpened);

            // On one opening MapFirstHint only advances to MapSecondHint. The gun check below runs
            // on a later opening.
            if (fingerState == FirstLaunchStates.MapFirstHint)
            {
                Profile.Instance.FirstLaunchState = FirstLaunchStates.MapSecondHint;
            }
            else if (fingerState == FirstLaunchStates.MapSecondHint)
            {
                ShootingGun gun = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;

                // The hint shows only for an unupgraded gun whose first perk costs coins the
                // player can more than afford. For example, a price of 100 with 100 coins fails
                // because the test is strict.
                if (gun.GetPerkByGunLevel(0).Currency == InGameCurrencyType.Coins && gun.Level == 0 &&
                    gun.GetPerkByGunLevel(0).Price < Profile.Instance.Coins)
                {
                    SetupHintText();
                }
                else if (gun.Level > 0)
                {
                    // A gun that is already upgraded makes the hint pointless, so the tutorial is
                    // marked complete.
                    Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
                }
            }
            else if (fingerState < FirstLaunchStates.MapOpened)
            {
                Profile.Instance.FirstLaunchState = FirstLaunchStates.MapOpened;
            }
        }
    }

    void HintsOnMapClosed()
    {
        NotificationCenter.Remove("FIRST_NODE_OPENED", FirstNodeOpened);

        helperFinger.gameObject.SetActive(false);
    }

    void FirstNodeOpened()
    {
        // SetupHintText acts only in MapSecondHint, so right after this assignment it changes
        // nothing. The next map opening moves the state on.
        if (Profile.Instance.FirstLaunchState < FirstLaunchStates.FullyComplete)
        {

            Profile.Instance.FirstLaunchState = FirstLaunchStates.MapFirstHint;

            SetupHintText();
        }
    }
}
