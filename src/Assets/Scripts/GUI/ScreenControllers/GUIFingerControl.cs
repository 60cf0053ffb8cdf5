/*
 * Tutorial pointer on the upgrade screen. On show, it points at the first upgrade when the player
 * is at the matching first-launch step and can afford a level-0 coin perk, and it moves the
 * tutorial to complete in some cases. Any gun level-up hides the pointer while the control is
 * enabled.
 */
using System;
using UnityEngine;

public class GUIFingerControl : GUIControl
{
    [SerializeField] private TweenPosition fingerTween;
    [SerializeField] private bool isPerkFinger;
    [SerializeField] private GUIBounceControl bounce;

    #region Unity methods

    private void OnEnable()
    {
        Gun.OnLevelUpgraded += RemoveFinger;
    }

    private void OnDisable()
    {
        Gun.OnLevelUpgraded -= RemoveFinger;
    }

    #endregion

    #region Other methods

    public override void Show(Action<GUIControl> onFinished, bool immediately = true, float delay = 0.0f, bool callInvokes = false)
    {
        FirstLaunchStates state = Profile.Instance.FirstLaunchState;
        fingerTween.gameObject.SetActive(false);

        // The pointer is considered only while the first-launch state is exactly MapSecondHint and
        // before the first upgrade is done.
        if (fingerTween != null && state < FirstLaunchStates.FirstUpgradeComplited && Profile.Instance.FirstLaunchState == FirstLaunchStates.MapSecondHint)
        {
            ShootingGun weapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;

            // Example: a coin perk priced at 50 with 60 coins shows the pointer; at exactly 50
            // coins it does not, because the check is strict.
            if (weapon.GetPerkByGunLevel(0).Currency == InGameCurrencyType.Coins && weapon.Level == 0 && weapon.GetPerkByGunLevel(0).Price < Profile.Instance.Coins)
            {
                fingerTween.gameObject.SetActive(true);
                fingerTween.enabled = true;

                if (bounce != null)
                {
                    bounce.Show();
                }

                if (isPerkFinger)
                {
                    // A perk pointer finishes the tutorial as soon as it is shown.
                    Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
                }
            }
            else if (weapon.Level > 0)
            {
                // A gun already above level 0 skips the hint and finishes the tutorial.
                Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
            }
        }

        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(Action<GUIControl> onFinished, bool immediately = true, float delay = 0.0f, bool callInvokes = false)
    {
        fingerTween.gameObject.SetActive(false);
        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    #endregion

    #region Event handlers

    private void RemoveFinger(Gun gun)
    {
        // Hides the pointer on any gun upgrade, whatever the gun.
        fingerTween.gameObject.SetActive(false);

        if (bounce != null)
        {
            bounce.Hide();
        }
    }

    #endregion
}
