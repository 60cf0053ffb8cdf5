/*
 * Shows the gift offer's countdown in two text fields every frame and lets a button toggle the
 * local-notification setting. Update reads the remaining time from the OfferTimer component that
 * Start finds on the gift offer, so Start must run before Update sees a running timer. The isInit
 * flag makes the expiry branch run once per expiry: it blanks the second text, starts the scale
 * tween and raises EventAction(false). A later non-zero time stops the tween and arms the flag
 * again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GUIOfferTimer : MonoBehaviour
{

    [SerializeField]
    private Text timer;
    [SerializeField]
    private Text timer2;
    [SerializeField]
    private Button NotiftyButton;
    [SerializeField]
    private GameObject OnNoitfyObj;
    private OfferTimer offerTimer;

    [SerializeField]
    private UITweenScale tweenScale;

    public Action<bool> EventAction;


    /// <summary>
    /// Read from the OfferManager singleton on every access, so it follows whichever gift offer is
    /// current instead of caching one.
    /// </summary>
    private Offer LinkedOffer
    {
        get
        {
            return OfferManager.Instance.GiftOffer;
        }
    }

    void Start()
    {
        NotiftyButton.onClick.AddListener(NotifyPlayer);
        offerTimer = LinkedOffer.gameObject.GetComponent<OfferTimer>();
        OnNoitfyObj.gameObject.SetActive(Profile.Instance.IsLocalNotificationsEnable);
    }

    private void OnEnable()
    {
        if (OfferManager.Instance.GiftOffer.CurrentState == OfferState.Timer)
        {
            timer2.text = null;
        }
    }

    private bool isInit = true;
    void Update()
    {
        if (LinkedOffer != null && LinkedOffer.IsUseTimer)
        {
            if (offerTimer.LeftTime == TimeSpan.Zero)
            {
                if (isInit)
                {
                    isInit = false;
                    timer2.text = null;
                    if (tweenScale != null)
                    {
                        tweenScale.enabled = true;
                    }
                    if (EventAction != null)
                    {
                        EventAction(false);
                    }
                }
            }
            else
            {
                string time = timerString(offerTimer.LeftTime);
                timer.text = time;
                timer2.text = time;
                if (!isInit)
                {
                    isInit = true;
                    if (tweenScale != null)
                    {
                        tweenScale.enabled = false;
                        // The tween is disabled wherever it happens to be, so the scale is put
                        // back to one by hand.
                        tweenScale.transform.localScale = Vector3.one;
                    }
                }
            }
        }
    }

    private void NotifyPlayer()
    {
        Profile.Instance.IsLocalNotificationsEnable = !Profile.Instance.IsLocalNotificationsEnable;
        OnNoitfyObj.gameObject.SetActive(Profile.Instance.IsLocalNotificationsEnable);
    }

    private string timerString(TimeSpan leftTime)
    {
        // Only Hours is used, so whole days are dropped: 1 day 2 h 5 min 9 s shows as 02:05:09.
        return DecimalString(leftTime.Hours) + ":" + DecimalString(leftTime.Minutes) + ":" + DecimalString(leftTime.Seconds);
    }

    private string DecimalString(int param)
    {
        // Pads to two digits: 7 gives "07" and 12 gives "12".
        return ((param < 10 ? "0" : string.Empty) + param.ToString());
    }
}
