/*
 * Plays a one-shot purchase effect. ShowOneTime activates the root, restarts every particle system
 * and triggers each animator, then schedules Hide after lifeTime seconds.
 */
using UnityEngine;

public class GunBuyEffectControl : MonoBehaviour
{
    #region Nested classes

    [SerializeField] private ParticleSystem[] particleEffects;
    [SerializeField] private Animator[] animatiors;
    [SerializeField] private GameObject root;
    [SerializeField] private float lifeTime;
    private readonly int AnimationBuyHash = Animator.StringToHash("PlayShopEffect");
    #endregion

    #region Public API

    public void ShowOneTime()
    {
        gameObject.SetActive(true);
        root.SetActive(true);
        foreach (var ps in particleEffects)
        {
            ps.Clear();
            ps.enableEmission = true;
            ps.Play();
        }

        foreach (var an in animatiors)
        {
            an.SetTrigger(AnimationBuyHash);
        }

        // Any pending Hide is cancelled first, so a repeated call extends the effect instead of
        // ending it early.
        Scheduler.Instance.UnscheduleMethod(this, Hide);
        Scheduler.Instance.CallMethodWithDelay(this, Hide, lifeTime);
    }

    #endregion

    #region Private methods
    /// <summary>
    /// Turns emission off and deactivates the root, while this gameObject itself stays active.
    /// </summary>
    private void Hide()
    {
        foreach (var ps in particleEffects)
        {
            ps.enableEmission = false;
        }
        root.SetActive(false);
    }

    #endregion
}
