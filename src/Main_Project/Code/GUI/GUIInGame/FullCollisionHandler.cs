/*
 * Decides how long to wait after a full hit on the actor before offering a second chance, then
 * moves on to the gift or save-me step. Each Actor.FullHitEvent clears the skip flag, subscribes
 * to screen taps and starts a coroutine. The coroutine waits for a delay looked up by the actor's
 * death hit type in one of two inspector tables, and any tap ends the wait early. It then drops
 * the tap subscription and either counts a gift popup or opens the save-me screen from the
 * profile.
 */
using UnityEngine;
using System.Collections;

public class FullCollisionHandler : MonoBehaviour
{
    private const float DEFAULT_DELAY_TO_SHOW_SAVE_POP_UP = 3;
    private const float DEFAULT_DELAY_TO_FIRST_FLOW_FATALITY = 3.5f;


    /// <summary>
    /// Pairs a hit type with a wait in seconds; the lookup methods take the first entry whose type
    /// matches.
    /// </summary>
    [System.Serializable]
    private class SavePopUpTimerInfo
    {
        [SerializeField]
        private ObstacleHitType hitType;
        [SerializeField]
        private float delay;

        public ObstacleHitType HitType
        {
            get
            {
                return hitType;
            }
        }
        public float Delay
        {
            get
            {
                return delay;
            }
        }
    }
    [SerializeField]
    private SavePopUpTimerInfo[] savePopUpTimers;
    [SerializeField]
    private SavePopUpTimerInfo[] firstFlowFatalityTimers;
    private bool canSkipDiallogDelay;


    private void OnEnable()
    {
        Actor.FullHitEvent += HandleFullHitDetect;
    }

    private void OnDisable()
    {
        Actor.FullHitEvent -= HandleFullHitDetect;
    }


    /// <summary>
    /// Scans linearly and returns the first match, so a duplicate hit type later in the array is
    /// never reached; an empty array or no match gives 3 seconds.
    /// </summary>
    private float GetSavePopUpDelay()
    {
        foreach (SavePopUpTimerInfo timer in savePopUpTimers)
        {
            if (timer.HitType == Actor.Instance.DeathHitType)
            {
                return timer.Delay;
            }
        }
        return DEFAULT_DELAY_TO_SHOW_SAVE_POP_UP;
    }

    /// <summary>
    /// Same first-match scan as GetSavePopUpDelay, used when the first-flow save-me is disabled;
    /// the fallback is 3.5 seconds.
    /// </summary>
    private float GetFisrFloowFatalityDelay()
    {
        foreach (SavePopUpTimerInfo timer in firstFlowFatalityTimers)
        {
            if (timer.HitType == Actor.Instance.DeathHitType)
            {
                return timer.Delay;
            }
        }
        return DEFAULT_DELAY_TO_FIRST_FLOW_FATALITY;
    }

    private void SkipDiallogDelay()
    {
        canSkipDiallogDelay = true;
    }
    private IEnumerator GameOverCoroutine()
    {
        float currentTime = 0;
        float delay = (ResurrectionManager.Instance.FirstFlowSaveMeDisable) ?  GetFisrFloowFatalityDelay() : GetSavePopUpDelay();
        // Adds up frame time until the delay passes or a tap sets the flag; a 3 second delay at 60
        // fps runs about 180 frames.
        while (currentTime < delay && !canSkipDiallogDelay)
        {
            currentTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        TouchManager.TouchTapEvent -= SkipDiallogDelay; 
        // The && short-circuits, so the gift check runs only while GiftPopupTimes is zero or less;
        // when it passes, the counter rises to 1 and the next hit opens the save-me screen
        // instead.
        if (ResurrectionManager.Instance.GiftPopupTimes <= 0 && GiftManager.Instance.CheckNeedOpenGiftPopup(UIScreens.SecondChancePopup))
        {
            ResurrectionManager.Instance.GiftPopupTimes++;
        }
        else
        {
            UIManager.Get(Profile.Instance.SaveMeUIScreens).Open(false);
        }
        yield return null;
    }

    private void HandleFullHitDetect()
    {
        // The flag is cleared before the tap subscription so that a tap from the previous run
        // cannot skip this run's delay.
        canSkipDiallogDelay = false;
        TouchManager.TouchTapEvent += SkipDiallogDelay; 
        StartCoroutine(GameOverCoroutine());
    }
}
