/*
 * Shows the dollhouse's three upgradeable pieces, a statue, a tent and a bamboo wall, at their
 * current levels. It either swaps objects directly or goes through the DollAnimatorController
 * upgrade scene. SetDollData reads the levels from PhotoWallManager. Each level setter acts only
 * on a change, and with upgradeDoll true it asks the controller to animate instead of swapping.
 * When the work animation ends, the controller calls UpgradeLevel to reveal the new object, and
 * when the cheer ends it calls ShowPhotoWallUI. IsLockAnimation is true from the start of an
 * animated upgrade until then.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩偶UI控制
/// </summary>
public class DollhouseUI : MonoBehaviour
{
    [SerializeField]
    List<ParticleSystem> dollEffects;

    [SerializeField]
    GameObject[] oTent;

    [SerializeField]
    GameObject[] oStatue;

    [SerializeField]
    GameObject[] oBamboo;


    [SerializeField]
    DollAnimatorController dController;

    bool upgradeDoll;

    int upgradeEventId = -1;
    private int MaxLevel = 5;
    public float showPhotoWallUITime = 1f;



    public static bool IsLockAnimation = false;
    void Awake()
    {
        // All effects start hidden; only UpgradeLevel turns them on.
        for (int i = 0, max = dollEffects.Count; i < max; ++i)
        {
            dollEffects[i].gameObject.SetActive(false);
        }
        // upgradeDoll is cleared before the setters run, so the first levels, going from -1 to 0,
        // show object 0 of each group without animating.
        upgradeDoll = false;
        WallLevel = 0;
        FurnitureLevel = 0;
        DollLevel = 0;
        IsLockAnimation = false;
    }
    void Start()
    {
        dController.DollLevelCallBack += UpgradeLevel;
    }

    void UpgradeLevel(int eventId)
    {
        // eventId is the controller's weapon type: 0 shows the statue with effect 0, 1 the tent
        // with effect 3, and 2 or 3 the bamboo wall with effects 1 and 2. dollEffects therefore
        // needs four entries. The level was already stored by its setter, so the new object
        // appears only now, after the work animation.
        switch (eventId)
        {
            case 0:
                {
                    foreach (var s in oStatue)
                    {
                        s.SetActive(false);
                    }
                    oStatue[dollLevel].SetActive(true);
                    dollEffects[0].gameObject.SetActive(true);
                    dollEffects[0].Play();
                }
                break;
            case 1:
                {
                    foreach (var s in oTent)
                    {
                        s.SetActive(false);
                    }
                    oTent[furnitureLevel].SetActive(true);
                    dollEffects[3].gameObject.SetActive(true);
                    dollEffects[3].Play();
                }
                break;
            case 2:
            case 3:
                {
                    foreach (var s in oBamboo)
                    {
                        s.SetActive(false);
                    }
                    oBamboo[wallLevel].SetActive(true);
                    dollEffects[1].gameObject.SetActive(true);
                    dollEffects[2].gameObject.SetActive(true);
                    dollEffects[1].Play();
                    dollEffects[2].Play();
                }
                break;
        }
    }

    #region 玩偶升级显示
    public void SetDollData(bool _upgradeDoll = true)
    {
        upgradeDoll = _upgradeDoll;
        // The setters run in order: wall, furniture, then doll. With upgradeDoll true, the first
        // changed level starts its animation and later ones queue behind it. If wall and doll both
        // changed, 22 or 23 plays first, then 33 or 32, then 0. Levels index oBamboo, oTent and
        // oStatue directly.
        WallLevel = PhotoWallManager.Instance.DollLevel(2);
        FurnitureLevel = PhotoWallManager.Instance.DollLevel(1);
        DollLevel = PhotoWallManager.Instance.DollLevel(0);
    }

    /// <summary>
    /// 升级玩偶小屋
    /// </summary>
    public void UpgradeDollHouse(bool isMax = false)
    {
        SingletonMonoBehaviour<Actor>.Instance.RigController.SetRig(false);
        // At max level, objects are swapped without animation. Otherwise the upgrade screen is
        // hidden first, and the animation starts from its hide callback. If that screen isn't
        // found, no callback runs and IsLockAnimation stays true.
        if (isMax)
        {
            SetDollData(false);
        }
        else
        {
            IsLockAnimation = true;
            var ui = UIManager.Get<PhotoWallUpgradeUI>(UIScreens.PhotoWallUpgradeUI);
            if (ui)
            {
                ui.OnHideUI(OnHideUIFinish);
            }
        }
    }

    public void OnHideUIFinish()
    {
        SetDollData();
    }
    public void ShowPhotoWallUI()
    {
        var ui = UIManager.Get<PhotoWallUpgradeUI>(UIScreens.PhotoWallUpgradeUI);
        if (ui)
        {
            ui.OnShowUI();
        }
        // Called by DollAnimatorController when the cheer ends, closing the lock opened in
        // UpgradeDollHouse.
        IsLockAnimation = false;
    }

    private static DollhouseUI instance;
    public static DollhouseUI Instance
    {
        get
        {
            // The object is found by name; when none exists, a new one named DollhouseUI is
            // created with this component. A found object without the component leaves instance
            // null, so the search repeats on the next access.
            if (null == instance)
            {
                var g = GameObject.Find("DollhouseUI");
                if (g == null)
                {
                    g = new GameObject();
                    instance = g.AddComponent<DollhouseUI>();
                    instance.transform.name = "DollhouseUI";
                }
                else
                {
                    instance = g.GetComponent<DollhouseUI>();
                }
            }
            return instance;
        }
    }
    #endregion

    public bool isUpdate;

    /// <summary>
    /// -1 means no level shown yet, so the first assignment of any level, including 0, counts as a
    /// change.
    /// </summary>
    int wallLevel = -1;
    int count;

    int furnitureLevel = -1;
    int dollLevel = -1;
    /// <summary>
    /// 墙壁等级
    /// </summary>
    public int WallLevel
    {
        set
        {
            // Acts only on a change. With upgradeDoll set, it requests type 2, which plays a
            // randomly ordered pair of watering animations; otherwise it shows only oBamboo at the
            // new level.
            if (wallLevel != value)
            {
                wallLevel = value;
                if (upgradeDoll)
                {
                    dController.UpgradeType = 2;
                }
                else
                {
                    foreach (var s in oBamboo)
                    {
                        s.SetActive(false);
                    }
                    oBamboo[wallLevel].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 家具等级
    /// </summary>
    public int FurnitureLevel
    {
        set
        {
            if (furnitureLevel != value)
            {
                furnitureLevel = value;
                if (upgradeDoll)
                {
                    dController.UpgradeType = 1;
                }
                else
                {
                    foreach (var s in oTent)
                    {
                        s.SetActive(false);
                    }
                    oTent[furnitureLevel].SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// 主角等级
    /// </summary>
    public int DollLevel
    {
        set
        {
            if (dollLevel != value)
            {
                dollLevel = value;
                if (upgradeDoll)
                {
                    dController.UpgradeType = 0;
                }
                else
                {
                    foreach (var s in oStatue)
                    {
                        s.SetActive(false);
                    }
                    oStatue[dollLevel].SetActive(true);
                }
            }
        }
    }
}
