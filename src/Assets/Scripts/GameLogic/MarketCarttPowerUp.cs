/*
 * Runs a timed head-start boost for the actor. When the GUI shows with IsBought set,
 * EnableHeadstart raises the static HeadStartStart event, and enabled instances handle it in
 * HeadStartGo. HeadStartGo starts the main coroutine and a repeating voiceover. The IsActivated
 * setter is the single on/off switch for camera rotation, the actor event hook, the arrow objects
 * and the looped sound. The boost ends either when the coroutine's timer runs out or when
 * TimerStop cuts it on game reset. Both paths raise HeadStartBeforeEnd and then HeadStartEnd.
 */
using System;
using System.Collections;
using UnityEngine;

public class MarketCarttPowerUp : MonoBehaviour
{
    [SerializeField]
    private float duration = 10;
    
    [SerializeField]
    private float endAnimationDuration = 1f;

    [SerializeField]
    private float speedFxCameraRotationOffsetY = 5;

    private bool isActivated;
    private Transform fullScreenFxRenderCameraTransform;
    private Quaternion initialFullScreenFxRenderCameraRotation;

    public static event System.Action HeadStartStart;
    public static event System.Action HeadStartBeforeEnd;
    public static event System.Action HeadStartEnd;

    private static MarketCarttPowerUp instance = null;

    /// <summary>
    /// Fetched once from the FullScreenFXManager singleton's render camera and then cached.
    /// </summary>
    private Transform FullScreenFxRenderCameraTransform
    {
        get
        {
            if(fullScreenFxRenderCameraTransform == null)
                fullScreenFxRenderCameraTransform = (
                    SingletonMonoBehaviour<FullScreenFXManager>.Instance.RenderCamera.transform);

            return fullScreenFxRenderCameraTransform;
        }
    }

    /// <summary>
    /// Uses an object named "MarketCarttPowerUp" if one exists, otherwise creates one with this
    /// component, and caches the result statically. If the found object lacks the component,
    /// GetComponent returns null, nothing is cached, and the next access searches again.
    /// </summary>
    public static MarketCarttPowerUp Instance
    {
        get
        {
            if (null == instance)
            {
                var obj = GameObject.Find("MarketCarttPowerUp");
                if (obj == null)
                {
                    obj = new GameObject();
                    instance = obj.AddComponent<MarketCarttPowerUp>();
                    instance.transform.name = "MarketCarttPowerUp";
                }
                else 
                {
                    instance = obj.GetComponent<MarketCarttPowerUp>();
                }
            }

            return instance;
        }
    }

    public float Duration
    {
        get { return duration; }
        set { duration = value; }
    }

    public int BoostValue { get; set; }

    public bool IsActivated
    {
        get
        {
            return isActivated;
        }
        // The camera rotation is captured on activation and restored on deactivation, so turning
        // off always returns the camera to where it was before the boost. Removing a freshly built
        // Action works because delegates compare equal by target and method.
        private set
        {
            isActivated = value;
            if (value)
            {
                initialFullScreenFxRenderCameraRotation = FullScreenFxRenderCameraTransform.localRotation;
                Actor.ActorActionEvent += new Action(Actor_ActorActionEvent);
                // All end arrows start hidden and all cart arrows shown; the coroutine later flips
                // each pair back one at a time.
                foreach (GameObject arrow in SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartEndArrows)
                {
                    arrow.SetActive(false);
                }
                foreach (GameObject arrow in SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartArrows)
                {
                    arrow.SetActive(true);
                }
                SoundsManager.Play("HeadstartCartLoop",SingletonMonoBehaviour<Actor>.Instance.CachedTransform);
            }
            else
            {
                Actor.ActorActionEvent -= new Action(Actor_ActorActionEvent);
                FullScreenFxRenderCameraTransform.localRotation = initialFullScreenFxRenderCameraRotation;
                SoundsManager.Stop("HeadstartCartLoop", 0f);
            }
        }
    }

    public bool IsBought
    {
        get;
        set;
    }

    /// <summary>
    /// These are static events, so subscriptions are paired with OnDisable; a disabled instance
    /// neither starts nor resets a boost.
    /// </summary>
    void OnEnable()
    {
        GameStateMachine.GameResetEvent += TimerStop;
        HeadStartStart += HeadStartGo;
        GameUI.OnShown += GUIQuickPurchasesController_OnShown;
    }

    void OnDisable()
    {
        GameStateMachine.GameResetEvent -= TimerStop;
        HeadStartStart -= HeadStartGo;
        GameUI.OnShown -= GUIQuickPurchasesController_OnShown;
    }

    void Update()
    {
    }

    public void EnableHeadstart()
    {
        if (HeadStartStart != null)
        {
            HeadStartStart();
        }
    }

    /// <summary>
    /// Sets IsActivated before its first yield, so the switch is already on when StartCoroutine
    /// returns.
    /// </summary>
    IEnumerator HeadstartCoroutine()
    {
        IsActivated = true;
        var timer = 0f;
        // currentRocket counts the arrows still shown and is used as a 1-based index into both
        // arrow arrays.
        var currentRocket = SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartArrows.Length;
        // Spreads the arrows evenly up to the last spawned chunk; with that chunk at z 300 and 3
        // arrows, the spacing is 100.
        var distanceToEveryRocket = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.lastSpawnChunk.CachedTransform.position.z / SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartArrows.Length;
        var headStartEndChunkHalfSize = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.lastSpawnChunk.ChunkSize/2;
        SoundsManager.Play("HeadstartFworksEnding", SingletonMonoBehaviour<Actor>.Instance.CachedTransform);
        SingletonMonoBehaviour<Actor>.Instance.SpeedController.SetHeadstartCartSpeed(duration);
        while (IsActivated && timer < duration)
        {
            timer += GameStateMachine.Instance.GameDeltaTime;
            // Recomputed every frame from the chunk's current position. With the chunk at z 300,
            // size 40 and 3 arrows left, the threshold is 300 − 20 − 300 = −20. It then moves to
            // 80 and 180 as arrows are switched.
            var nextRocketPositionDisable = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.lastSpawnChunk.CachedTransform.position.z - headStartEndChunkHalfSize - distanceToEveryRocket * currentRocket;
            // At most one arrow pair is switched per frame, even if the actor has passed several
            // thresholds.
            if (currentRocket > 0)
                if (SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.z > nextRocketPositionDisable)
                {
                    if (SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartEndArrows[currentRocket - 1] != null)
                        SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartEndArrows[currentRocket - 1].SetActive(true);
                    if (SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartArrows[currentRocket - 1] != null)
                        SingletonMonoBehaviour<Actor>.Instance.MarketCart.MarketCartArrows[currentRocket - 1].SetActive(false);
                    currentRocket--;
                }
            yield return null;
        }

        // Reached only when the timer expires or IsActivated is cleared elsewhere; StopCoroutine
        // in TimerStop skips these steps.
        SingletonMonoBehaviour<Actor>.Instance.SpeedController.SetHeadstartSpeedAfterFalling();
        SoundsManager.Play("HeadstartCartFall", SingletonMonoBehaviour<Actor>.Instance.CachedTransform);
        
        // HeadStartBeforeEnd handlers run while IsActivated is still true, and HeadStartEnd
        // handlers see it false.
        FireHeadStartBeforeEnd();
        timer = 0f;
        IsActivated = false;
        FireHeadStartEnd();
    }

    /// <summary>
    /// The loop checks IsActivated only after each wait, so it stops at the first check after the
    /// boost ends.
    /// </summary>
    private IEnumerator PlayVoiceoverCoroutine()
    {
        while(IsActivated)
        {
            VoiceoverManager.Instance.Play("headstart-booster", false);
            yield return new WaitForSeconds(VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent("headstart-booster"));
        }
    }

    /// <summary>
    /// Stops the boost early and performs the end steps itself, because stopping the coroutine
    /// skips them. On this path IsActivated is already false when HeadStartBeforeEnd fires.
    /// </summary>
    public void TimerStop()
    {
        if (IsActivated)
        {
            IsActivated = false;
            // Stopping by name only affects coroutines started by name, which is why HeadStartGo
            // starts this one with a string.
            StopCoroutine("HeadstartCoroutine");
            
            SingletonMonoBehaviour<GameLayerController>.Instance.HeadstartStoped();
            FireHeadStartBeforeEnd();
            SingletonMonoBehaviour<Actor>.Instance.SpeedController.StopHeadStart();
            FireHeadStartEnd();
        }
    }

    public void HeadStartGo()
    {
        SingletonMonoBehaviour<BuddyBotActor>.Instance.Disappear();
        // This must start before the voiceover loop. StartCoroutine runs up to the first yield at
        // once, setting IsActivated, and the loop would exit immediately if the switch were still
        // off.
        StartCoroutine("HeadstartCoroutine");
        StartCoroutine(PlayVoiceoverCoroutine());
    }

    void FireHeadStartEnd()
    {
        if (HeadStartEnd != null)
        {
            HeadStartEnd();
        }
    }

    void FireHeadStartBeforeEnd()
    {
        if (HeadStartBeforeEnd != null)
        {
            HeadStartBeforeEnd();
        }
    }

    void Actor_ActorActionEvent()
    {
        SetFxCameraOffset(SingletonMonoBehaviour<Actor>.Instance.CurrentTrack);
    }

    /// <summary>
    /// Only the Y angle changes, and it is proportional to the track. With an offset of 5 and track
    /// 2, it becomes 10 degrees, while X and Z are kept.
    /// </summary>
    private void SetFxCameraOffset(int trackId)
    {
        Vector3 cameraRotation = FullScreenFxRenderCameraTransform.localRotation.eulerAngles;
        cameraRotation.y = speedFxCameraRotationOffsetY * trackId;
        FullScreenFxRenderCameraTransform.localRotation = Quaternion.Euler(cameraRotation);
    }

    /// <summary>
    /// IsBought works as a one-shot flag and is cleared before starting, so later shows of the GUI
    /// do not start the boost again. Otherwise a greeting keyed to the current gun is played.
    /// </summary>
    void GUIQuickPurchasesController_OnShown()
    {
        if(IsBought)
        {
            IsBought = false;
            EnableHeadstart();
        }
        else 
        {
            var startSessionVoiceoverKey = GetStartSessionVoiceoverKey();
            if (!string.IsNullOrEmpty(startSessionVoiceoverKey))
            {
                VoiceoverManager.Instance.Play(startSessionVoiceoverKey, false);
            }
        }
    }

    /// <summary>
    /// Gun IDs not listed fall through to an empty string, which the caller skips. Railgun and
    /// Shotgun share the same key.
    /// </summary>
    private string GetStartSessionVoiceoverKey()
    {
        switch (SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID)
        {
            case GunID.BuddyGun: return "start-session-buddyman";
            case GunID.Chicken: return "start-session-chief";
            case GunID.M16: return "start-session-commando";
            case GunID.PirateCannon: return "start-session-pirate";
            case GunID.Railgun: return "start-session-astronaut";
            case GunID.Rifle: return "start-session-musician";
            case GunID.Stick: return "start-session-wizzard";
            case GunID.Shotgun: return "start-session-astronaut";
        }

        return string.Empty;
    }
}
