/*
 * Plays the dollhouse upgrade scene. A copy of the player's hero appears at an anchor, knocks with
 * a hammer or waters with a sprinkler, then cheers, and the DollLevelCallBack listener is told
 * when the new level should appear. Each upgrade is a two-digit code: the tens digit picks the
 * weapon and animation, the units digit picks the anchor. UpgradeType turns a request into codes
 * and StartAni plays one. EndAni, invoked by AniCallBack behaviours when a state finishes, starts
 * the next queued code, or moves on to the cheer and finally hides everything and reopens the
 * photo wall UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DollAnimatorController : MonoBehaviour
{
    public System.Action<int> DollLevelCallBack;
    [SerializeField]
    private AudioSource audioHammer;
    [SerializeField]
    private AudioSource audioSprinkle;
    [SerializeField]
    private AudioSource audioOY;
    [SerializeField]
    private List<ParticleSystem> fx_smoke;
    [SerializeField]
    private List<ParticleSystem> fx_water;

    private GameObject currentHero;
    [SerializeField]
    private RuntimeAnimatorController animatorHouseLevel;
    [SerializeField]
    private Avatar avatar;

    [SerializeField]
    private Transform[] tranAni;

    [SerializeField]
    private GameObject weaponHammer;
    [SerializeField]
    private GameObject waponSprinkle;

    private DollAnimatorEvent dollEvent;
    #region 玩偶升级动画
    /// <summary>
    /// Phase flag: 0 idle, 1 a knock or watering animation playing, 2 the cheer playing.
    /// </summary>
    private int isUpgrade = 0;
    public static readonly string CheerKnock = "Cheer(Knock)";
    public static readonly string knock = "Knock";
    public static readonly string CheerWatering = "Cheer(Watering)";
    public static readonly string Watering = "Watering";
    public static readonly string Watering2 = "Watering2";
    /// <summary>
    /// Trigger hashes are computed once from the state names. The same strings are also matched
    /// against clip names and AniCallBack state names.
    /// </summary>
    public readonly int IsCheerKnock = Animator.StringToHash(CheerKnock);
    public readonly int IsCheerWatering = Animator.StringToHash(CheerWatering);
    public readonly int IsWatering = Animator.StringToHash(Watering);
    public readonly int IsWatering2 = Animator.StringToHash(Watering2);
    public readonly int IsKnock = Animator.StringToHash(knock);
    /// <summary>
    /// Codes waiting to play, in order; EndAni takes them from the front.
    /// </summary>
    List<int> upgradeData = new List<int>();
    /// <summary>
    /// 升级类型
    /// </summary>
    public int UpgradeType
    {
        set
        {
            int value2 = value;
            // While an upgrade is playing, every code is queued. When idle, the first code starts
            // at once and only the second is queued. Type 2 becomes a 50/50 pair: Range(0, 10) < 5
            // picks 22 then 33, otherwise 23 then 32. Any other type v becomes v*10+v, so 1 gives
            // 11 and 0 gives 0.
            if (isUpgrade > 0)
            {
                if (value2 == 2)
                {
                    bool v = UnityEngine.Random.Range(0, 10) < 5;
                    if (v)
                    {
                        upgradeData.Add(22);
                        upgradeData.Add(33);
                    }
                    else
                    {
                        upgradeData.Add(23);
                        upgradeData.Add(32);
                    }
                }
                else
                {
                    upgradeData.Add(value2 * 10 + value2);
                }
            }
            else
            {
                if (value2 == 2)
                {
                    bool v = UnityEngine.Random.Range(0, 10) < 5;
                    if (v)
                    {
                        StartAni(22);
                        upgradeData.Add(33);
                    }
                    else
                    {
                        StartAni(23);
                        upgradeData.Add(32);
                    }
                }
                else
                {
                    StartAni(value2 * 10 + value2);
                }
            }
        }
    }
    private int GetTranIndex(int value)
    {
        return value;
    }

    /// <summary>
    /// eventId here is the weapon type, the tens digit. Below 2 triggers Knock, and 2 or 3 triggers
    /// Watering. Any other value triggers nothing and leaves str null, so no callback is registered
    /// and EndAni is not reached.
    /// </summary>
    void PlayAni(Animator am, int eventId)
    {
        string str = null;
        if (eventId < 2)
        {
            am.SetTrigger(IsKnock);
            str = knock;
        }
        else if (eventId == 2)
        {
            am.SetTrigger(IsWatering);
            str = Watering;
        }
        else if (eventId == 3)
        {
            am.SetTrigger(IsWatering);
            str = Watering;
        }
        SetAniCallBack(am, str, eventId);
    }
    void SetAniCallBack(Animator am, string aniname, int eventId)
    {
        AniCallBack[] aniCallObjs = am.GetBehaviours<AniCallBack>();
        if (aniCallObjs != null && aniname != null)
        {
            foreach (AniCallBack aniCallBack in aniCallObjs)
            {
                if (aniCallBack.StateName.Equals(aniname))
                {
                    aniCallBack.EventId = eventId;
                    // Removing before adding keeps exactly one EndAni subscription however often a
                    // state replays. Only the first behaviour whose StateName matches is updated.
                    aniCallBack.actionCallBack -= EndAni;
                    aniCallBack.actionCallBack += EndAni;
                    break;
                }
            }
        }
    }
    void EndAni(string callName, int eventId)
    {
        // Water effects 0 and 1 are stopped at the end of every animation, whether working or
        // cheering.
        dollEvent.Fx_water[0].Stop();
        dollEvent.Fx_water[1].Stop();
        if (upgradeData.Count > 0)
        {
            StartAni(upgradeData[0]);
            upgradeData.RemoveAt(0);
        }
        else
        {
            // An empty queue in phase 1 means the last working animation ended, so the cheer
            // follows. In phase 2 the cheer has ended, so the weapons and copy are hidden, the
            // phase returns to idle and the photo wall UI is shown. For example, 22 and 33 play
            // back to back with no cheer between them, and one cheer follows 33.
            if (isUpgrade == 1)
            {
                StartCoroutine(EndEvents(callName, eventId));
            }
            else
            {
                weaponHammer.SetActive(false);
                waponSprinkle.SetActive(false);
                currentHero.SetActive(false);
                isUpgrade = 0;
                DollhouseUI.Instance.ShowPhotoWallUI();
            }
        }
    }

    IEnumerator EndEvents(string callName, int eventId)
    {
        if (isUpgrade == 1)
        {
            // Switching to phase 2 before anything else makes the cheer's own EndAni call take the
            // finishing branch.
            isUpgrade = 2;
            if (DollLevelCallBack != null)
            {
                // The listener receives the eventId given to EndAni for the last working
                // animation; DollhouseUI uses it to pick which piece to reveal.
                DollLevelCallBack(eventId);
            }
            yield return new WaitForSeconds(0.1f);
            // The cheer matches the animation that just ended; any other callName sets no trigger
            // and no callback.
            if (callName == knock)
            {
                am.SetTrigger(IsCheerKnock);
                SetAniCallBack(am, CheerKnock, eventId);
            }
            else if (callName == Watering)
            {
                am.SetTrigger(IsCheerWatering);
                SetAniCallBack(am, CheerWatering, eventId);
            }
        }

        yield return 0;
    }

    Animator am;
    private Animator CurrentAni
    {
        get
        {
            // The Animator is fetched lazily from the hero copy and cached; one is added when the
            // copy has none.
            if (am == null)
            {
                am = currentHero.GetComponent<Animator>();
                if (am == null)
                {
                    am = currentHero.AddComponent<Animator>();
                }
            }
            return am;
        }
    }
    public int CurrentEventId { get; set; }

    public GameObject TestGameOb;
    public bool isTest;
    public int testIndex;
    void StartAni(int value)
    {
        isUpgrade = 1;
        // Code 23 gives anchor 3 and, below, weapon type 2 (sprinkler); code 11 gives anchor 1 and
        // weapon type 1 (hammer). The codes produced use units digits 0 to 3, so tranAni needs
        // four anchors.
        int eventId = GetTranIndex(value % 10);
        CurrentEventId = eventId;
        // The copy is made once, from TestGameOb when set, otherwise from the Actor's current rig.
        // Later codes reuse it by moving it to the new anchor.
        if (currentHero == null)
        {
            if (TestGameOb != null)
            {
                currentHero = Utils.GetIns(TestGameOb.gameObject, tranAni[eventId]);
            }
            else
            {
              
                currentHero = Utils.GetIns(SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.gameObject, tranAni[eventId]);
            }
            InitDollAniEvent();
        }
        else
        {
            currentHero.transform.parent = tranAni[eventId];
        }
        // Every code resets the copy to half scale at the anchor's origin with no rotation.
        currentHero.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        currentHero.transform.localPosition = Vector3.zero;
        currentHero.transform.localEulerAngles = Vector3.zero;

        currentHero.SetActive(true);


        int weaponType = value / 10;
        var rig = currentHero.GetComponent<BuddyRig>();
        if (rig)
        {
            // The hero's own weapon is hidden, and the hammer (types 0 and 1) or the sprinkler
            // (types 2 and 3) is parented beside it. Without a BuddyRig no weapon is attached, but
            // the animation still plays.
            rig.RigWeapon.SetActive(false);
            if (weaponType < 2)
            {
                weaponHammer.transform.parent = rig.RigWeapon.transform.parent;
                InitGameObject(weaponHammer);
            }
            else
            {
                waponSprinkle.transform.parent = rig.RigWeapon.transform.parent;
                InitGameObject(waponSprinkle);
            }
        }
        PlayAni(CurrentAni, weaponType);
    }
    void InitDollAniEvent()
    {
        // Runs once per hero copy. It sets the avatar and controller and adds a DollAnimatorEvent
        // that receives the shared audio sources and particle lists. It then adds timed events to
        // the controller's clips.
        CurrentAni.avatar = avatar;
        CurrentAni.runtimeAnimatorController = animatorHouseLevel;
        dollEvent = currentHero.AddComponent<DollAnimatorEvent>();
        dollEvent.AudioHammer = audioHammer;
        dollEvent.AudioSprinkle = audioSprinkle;
        dollEvent.AudioOY = audioOY;
        dollEvent.Fx_smoke = fx_smoke;
        dollEvent.Fx_water = fx_water;
        dollEvent.dController = this;
        var clips = CurrentAni.runtimeAnimatorController.animationClips;
        // Times are seconds into each clip. Function names are DollAnimatorEvent method names,
        // which Unity calls on the Animator's object, where that component was added. Knock gets
        // hammer hits at 0.2 and 0.22 seconds and again at 1.5 and 1.62 seconds.
        foreach (var clip in clips)
        {
            if (clip.name == knock)
            {
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventHammer1, 0.2f);
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventHammer1, 0.22f);
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventHammer2, 1.5f);
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventHammer2, 1.62f);
            }
            else if (clip.name == Watering)
            {
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventSprinkle1, 0.19f);
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventSprinkle2, 3.05f);
            }
            else if (clip.name == Watering2)
            {
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventSprinkle1, 0.93f);
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventSprinkle2, 2.17f);
            }
            else if (clip.name == CheerKnock || clip.name == CheerWatering)
            {
                AddAniEvent(clip, dollEvent.gameObject, dollEvent.fEventOY, 0.03f);
            }
        }
    }
    void AddAniEvent(AnimationClip ac, GameObject target, string functionname, float curtTime)
    {
        // A failure to add one event is logged and the remaining events are still added.
        try
        {
            AnimationEvent animEvent = new AnimationEvent();
            animEvent.objectReferenceParameter = target;
            animEvent.functionName = functionname;
            animEvent.time = curtTime;
            ac.AddEvent(animEvent);
        }
        catch (Exception ex)
        {
            Debug.LogError("---ex : " + ex);
        }
    }


    private void InitGameObject(GameObject waponSprinkle)
    {
        waponSprinkle.SetActive(true);
        waponSprinkle.transform.localPosition = Vector3.zero;
        waponSprinkle.transform.localEulerAngles = Vector3.zero;
        waponSprinkle.transform.localScale = Vector3.one;
    }
    #endregion

    private void Update()
    {
        // Inspector test hook: ticking isTest plays testIndex once as an upgrade type and clears
        // the flag.
        if (isTest)
        {
            isTest = false;
            UpgradeType = testIndex;
        }
    }
}
