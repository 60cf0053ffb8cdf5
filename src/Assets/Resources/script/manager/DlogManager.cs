/*
 * Gathers the game's analytics calls into one static facade, and each public Dlog method ends up
 * calling a SkyNet method. When printDlog is set and a DelogToolManagery instance exists, most
 * calls are also mirrored to that tool. Several methods take one dot-separated label and split it
 * into a key and a value. Scene stay times come from SceneTime, which returns the seconds since it
 * was last read and then restarts the timer. CurrentDate sends a daily snapshot of the player's
 * state the first time it is read on a new day.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DlogManager: MonoBehaviour
{
    public static string LOGIN_FACEBOOK = "LoginFacebook";

    public static string BUTTON_OCCURRENCES = "ButtonOccurrences";

    public static string FIRST_GUN_SHOOT = "GameFirstGunShoot";

    public static string COLLISION_OBSTACLE = "GameCollisionObstacle";

    public static string CHALLENGE_SUCCESS = "Challenge.Fuccessed";

    public static string CHALLENGE_FAILED = "Challenge.Failed";

    public static string BUY_AMMO_INGAME = "InGameBuy.Ammo";

    public static string NEW_HIGHSCORE = "Ranking.NewHighScore";

    /// <summary>
    /// The trailing '.' means a suffix appended to this prefix becomes the value once DlogGameEvent
    /// splits the label on '.'.
    /// </summary>
    public static string ADVERTISING_VIDEO_FINISH_RESULT = "AdVideoFinish.";

    public static string BONUS_PICKED_UP = "BonusPickedUp.";

    public static string NODE_COMPLETED = "NodeCompleted.";

    public static string NODE_STARS = "NodeStars.";

    /// <summary>
    /// The '-' separator is not a split point, so a suffix after it stays part of the key if the
    /// label is later split on '.'.
    /// </summary>
    public static string MISSION_COMPLETED = "Mission.Complete-";

    public static string MISSION_NOT_COMPLETED = "Mission.NotCompleted-";

    public static string MISSION_COMPLETED_RESULT = "Mission.CompleteOnResult-";

    public static string APP_CLOSED = "AppCloseScene.";

    public static string GAME_OVER = "GameOverDate";

    public static string CHEKPOINTS_STAR = "CheckpointsStar";

    public static string STAY_SCENE = "StayScene";

    public static string LOAD_TIME = "LoadTime";

    public static string SCROLL_RIGHT = "ScrollRight";

    public static string SCROLL_LEFT = "ScrollLeft";

    public static string CLICK_RIGHT = "ClickRight";

    public static string CLICK_LEFT = "ClickLeft";

    public static string DOWN_BACK = "DownBack";

    public static string UP_BACK = "UpBack";

    public static string BUY_CHARACTER = "BuyCharacter";

    public static string BUY_GUN = "BuyGun";

    public static string SELECT_CHARACTER = "SelectCharacter";

    public static string UPGRADE_OUTFIT = "UpgradeOutfit";

    public static string MUSIC_ON = "Settings.MusicOn";

    public static string MUSIC_OFF = "Settings.MusicOff";

    public static string SOUND_ON = "Settings.SoundOn";

    public static string SOUND_OFF = "Settings.SoundOff";

    /// <summary>
    /// Unlike the other names these two are const, so they can serve as switch case labels; the
    /// static ones can be reassigned at run time.
    /// </summary>
    public const string VOICE_ON = "Settings.VoiceOn";

    public const string VOICE_OFF = "Settings.VoiceOff";

    public static string DEATH = "Death";

    public static string PLUS_COINS = "PlusCoins";

    public static string PLUS_GEMS = "PlusGems";

    public static string PLUS_ENERGY = "PlusEnergy";

    public static string ENERGY_SUFFICIENT_PLAY = "EnergySufficientPlay";

    public static string PLAY_NUMBER = "PlayNumber";

    public static string ENERGY_NO_SUFFICIENT_PLAY = "EnergyNoSufficientPlay";

    public static string RESURRECT = "Resurrect";

    public static string CHOOSE_OFFER = "ChooseOffer";

    public static string SHOW_VIDEO_AD = "ShowVideoAd";

    public static string USE_CHARACTER_NAME = "UseCharacterName";

    public static string USE_PROPS_TYPE = "UsePropsType";

    public static string USE_BULLET = "UseBullet";

    public static string SURPLUS_BULLET = "UseSurplus";

    public static string HERO_FREE_GIVE = "HeroFreeGive";

    public static string HERO_FREE_Buy = "HeroFreeBuy";

    public static string HERO_FREE_Upgrade = "HeroFreeUpgrade";

    public static string GUN_FREE_GIVE = "GunFreeGive";

    public static string GUN_FREE_Buy = "GunFreeBuy";

    public static string GUN_FREE_Upgrade = "GunFreeUpgrade";

    /// <summary>
    /// Start of the interval that SceneTime measures; SceneTime and OnApplicationPause both reset
    /// it.
    /// </summary>
    private static DateTime sessionStartTime;

    private static float sceneTime;

    private static string currentDate;

    /// <summary>
    /// Reading this property has side effects: the first read on a new calendar day saves the date
    /// and logs a snapshot of the player's state. Profile.Instance, GunViewController.Instance and
    /// ShopManager.Instance must exist at that moment.
    /// </summary>
    public static string CurrentDate
    {
        get
        {
            currentDate = CustomPlayerPrefs.GetString("CurrentDate");
            // The stored date is compared with today's date in yyyy-MM-dd form, so a device clock
            // change also triggers a new snapshot.
            if (currentDate != DateTime.Now.ToString("yyyy-MM-dd"))
            {
                currentDate = DateTime.Now.ToString("yyyy-MM-dd");
                // The date is saved before the snapshot events are sent, so a later read on the
                // same day skips them.
                CustomPlayerPrefs.SetString("CurrentDate", currentDate, true);
                DlogCustomEvent("DateData", "Coins", Profile.Instance.Coins.ToString());
                DlogCustomEvent("DateData", "Gems", Profile.Instance.Gems.ToString());
                foreach (ShootingGun gun in GunViewController.Instance.ShootingGuns)
                {
                    // Only guns the player owns are reported, one event per gun with its level.
                    if (gun.IsBought)
                    {
                        DlogCustomEvent("DateData", string.Format("Guns:{0}", gun.GunId), string.Format("Levle:{0}", gun.Level));
                    }
                }
                foreach (UpgradableShopItem upgrade in ShopManager.Instance.ItemsPurchases)
                {
                    DlogCustomEvent("DateData", string.Format("BoosterName:{0}", upgrade.ConnectedBooster.ToString()), string.Format("Level:{0}", upgrade.CurrentLevel.ToString()));
                }
            }
            return currentDate;
        }
    }

    private static string currentSceneName = "NoScene";

    /// <summary>
    /// Setting a new scene first logs how long the previous one lasted. The very first set, while
    /// the name is still "NoScene", logs the time as load time instead.
    /// </summary>
    public static string CurrentSceneName
    {
        get
        {
            return currentSceneName;
        }
        set
        {
            if (currentSceneName == "NoScene")
            {
                DlogGameEvent(string.Format("{0}.{1}", LOAD_TIME, SceneTime));
            }
            else
            {
                // The format puts the old scene name before the time, e.g. "StayScene-Menu.12.5".
                // DlogGameEvent then splits on every '.', so the key is "StayScene-Menu" and the
                // value is only "12"; the fraction is dropped.
                DlogGameEvent(string.Format("{0}-{2}.{1}", STAY_SCENE, SceneTime, currentSceneName));
            }
            currentSceneName = value;
        }
    }

    /// <summary>
    /// Not a plain getter: each read returns the seconds since the previous reset and restarts the
    /// clock. A second read right after the first returns almost zero.
    /// </summary>
    public static float SceneTime
    {
        get
        {
            float _sceneTime = (float)(DateTime.Now - sessionStartTime).TotalSeconds;
            sessionStartTime = DateTime.Now;
            return _sceneTime;
        }
    }

    /// <summary>
    /// Turns the debug tool mirroring on or off; nothing in this class assigns it.
    /// </summary>
    private static bool printDlog = true;

    /// <summary>
    /// Stays false until the first resume, so a pause before any resume logs no close event.
    /// </summary>
    public static bool dlogPauseInfo;

    public static InGameCurrencyType gameCurrencyType;

    public static int price;

    private void Start()
    {
        // Keeps this object across scene loads, so Unity keeps sending OnApplicationPause to it
        // for the whole session.
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (dlogPauseInfo)
            {
                // Logged as key "AppCloseScene" with the scene name as the value; a scene name
                // that contains '.' is cut at its first dot.
                DlogGameEvent(string.Format("{0}{1}", APP_CLOSED, currentSceneName));
            }
        }
        else
        {
            // On resume the stay-time clock restarts, so time spent in the background is not
            // counted toward the next SceneTime reading.
            sceneTime = 0;
            sessionStartTime = DateTime.Now;
            dlogPauseInfo = true;
        }
    }

    /// <summary>
    /// Expects a label of the form "screen.button". A label with no dot is dropped without any
    /// event, and any parts after the second are ignored. The event is sent as
    /// "Click_screen_button" with the version name as the key.
    /// </summary>
    public static void DlogButtonOnClick(string labelText)
    {
        string[] _label = labelText.Split(new char[]{ '.' });
        if (_label.Length < 2)
        {
            return;
        }
        if (printDlog && DelogToolManagery.Instance)
        {
            DelogToolManagery.Instance.AddDlog("ButtonOnClick", _label[0], _label[1]);
        }
        DlogCustomEvent(string.Format("Click_{0}_{1}", _label[0], _label[1]), SkyNet.GetVersionName(), string.Empty);
    }

    /// <summary>
    /// This overload skips the debug tool and always sends, because there is no label to validate.
    /// </summary>
    public static void DlogButtonOnClick(UIScreens id, string buttonId)
    {
        DlogCustomEvent(string.Format("Click_{0}_{1}", id.ToString(), buttonId), SkyNet.GetVersionName(), string.Empty);
    }

    public static void DlogGameEvent(string labelText)
    {
        string[] _label = labelText.Split(new char[]{ '.' });
        if (_label.Length < 2)
        {
            return;
        }
        // Unlike DlogCustomEvent, this sends to SkyNet before mirroring to the tool, and the tool
        // entry is tagged "ButtonOnClick".
        SkyNet.OnDlogCustomEvent("GameEvent", _label[0], _label[1]);
        if (printDlog && DelogToolManagery.Instance)
        {
            DelogToolManagery.Instance.AddDlog("ButtonOnClick", _label[0], _label[1]);
        }
    }

    public static void DlogEvent(string key)
    {
        DlogCustomEvent(string.Format("Event_{0}", key), SkyNet.GetVersionName(), string.Empty);
    }

    public static void DlogPlayerCollision(string eventType, string text)
    {
        if (printDlog && DelogToolManagery.Instance)
        {
            DelogToolManagery.Instance.AddDlog("NewPlayerCollision", eventType, text);
        }
        SkyNet.OnDlogCustomEvent("NewPlayerCollision", eventType, text);
    }

    /// <summary>
    /// The common path that most other methods here route through. The Unity object check on
    /// Instance skips the tool when it is absent or destroyed.
    /// </summary>
    public static void DlogCustomEvent(string actionid, string key, string value)
    {
        if (printDlog && DelogToolManagery.Instance)
        {
            DelogToolManagery.Instance.AddDlog(actionid, key, value);
        }
        SkyNet.OnDlogCustomEvent(actionid, key, value);
    }

    public static void DlogRoundFlow(int battleID, int roundScore, int roundTime, int result, int gold, string extStr1)
    {
        if (printDlog && DelogToolManagery.Instance)
        {
            // Only writes to the Unity console, and only when the debug tool exists; the SkyNet
            // call below happens either way.
            Debug.Log("battleID:" + battleID + "roundScore:" + roundScore + "roundTime:" + roundTime + "result:" + result + "gold:" + gold + "extStr1:" + extStr1);
        }
        SkyNet.OnDlogRoundFlow(battleID, roundScore, roundTime, result, gold, extStr1);
    }

    /// <summary>
    /// Takes "category.pack", for example "gold.s", and replaces each known category and pack code
    /// with a fixed readable label. Unknown pack codes pass through unchanged. Input without a dot
    /// sends nothing, and nothing is mirrored to the debug tool.
    /// </summary>
    public static void DlogOnClickBuy(string text)
    {
        string[] _textArray = text.Split(new char[]{ '.' });
        if (_textArray.Length < 2)
        {
            return;
        }
        if (_textArray[0] == "gold")
        {
            _textArray[0] = "购买金币";
            switch (_textArray[1])
            {
                case "xxxs":
                    {
                        _textArray[1] = "购买3000金币需要付1.39加币";
                        break;
                    }
                case "xxs":
                    {
                        _textArray[1] = "购买7500金币需要付2.79加币";
                        break;
                    }
                case "s":
                    {
                        _textArray[1] = "购买22500金币需要付6.99加币";
                        break;
                    }
                case "m":
                    {
                        _textArray[1] = "购买52500金币需要付13.99加币";
                        break;
                    }
                case "l":
                    {
                        _textArray[1] = "购买120000金币需要付27.99加币";
                        break;
                    }
            }
        }
        // The checks run one after another on the same array. After one category is renamed, the
        // later comparisons can no longer match it.
        if (_textArray[0] == "gems")
        {
            _textArray[0] = "购买钻石";
            switch (_textArray[1])
            {
                case "xxxs":
                    {
                        _textArray[1] = "购买10钻石需要付1.39加币";
                        break;
                    }
                case "xxs":
                    {
                        _textArray[1] = "购买25钻石需要付2.79加币";
                        break;
                    }
                case "s":
                    {
                        _textArray[1] = "购买75钻石需要付6.99加币";
                        break;
                    }
                case "m":
                    {
                        _textArray[1] = "购买175钻石需要付13.99加币";
                        break;
                    }
                case "l":
                    {
                        _textArray[1] = "购买400钻石需要付27.99加币";
                        break;
                    }
            }
        }
        if (_textArray[0] == "energy")
        {
            _textArray[0] = "购买电池";
            switch (_textArray[1])
            {
                case "1":
                    {
                        _textArray[1] = "花费10钻石购买10电池";
                        break;
                    }
                case "2":
                    {
                        _textArray[1] = "花费15钻石购买20电池";
                        break;
                    }
                case "3":
                    {
                        _textArray[1] = "花费30钻石购买50电池";
                        break;
                    }
                case "4":
                    {
                        _textArray[1] = "花费80钻石购买150电池";
                        break;
                    }
                case "5":
                    {
                        _textArray[1] = "花费140钻石购买300电池";
                        break;
                    }
                case "6":
                    {
                        _textArray[1] = "花费250钻石购买500电池";
                        break;
                    }
            }
        }
        SkyNet.OnDlogCustomEvent("OnClickBuy", _textArray[0], _textArray[1]);
    }

    /// <summary>
    /// moneyType is sent as its enum index (Coins 0, Gems 1, Energy 2, RMB 3), and a fixed 0 fills
    /// SkyNet's extra argument.
    /// </summary>
    public static void DlogMoneyFlow(MoneyType moneyType, int iMoney, int afterMoney, int addOrReduce, int reason, string data)
    {
        SkyNet.OnDlogMoneyFlow((int)moneyType, iMoney, afterMoney, addOrReduce, reason, 0, data);
    }

    public enum MoneyType
    {
        Coins,
        Gems,
        Energy,
        RMB
    }

    /// <summary>
    /// Explicit values: Buy is 1 and each following member counts up from it, so GameOverReward is
    /// 2 and PlayGameEnergy is 18. Other is -1. DlogMoneyFlow takes reason as an int, so callers
    /// cast to get these numbers.
    /// </summary>
    public enum ReasonData
    {

        Buy = 1,

        GameOverReward,

        CollectReward,

        CollectBonus,

        GiveStartBonuses,

        ChallengeReward,

        LooseReward,

        PickReward,

        OfferReward,

        Achievement,

        BuyGuns,

        UpgradeLevel,

        BuyEnergy,

        PropsUpgrade,

        Prepare,

        BuyProps,

        Resurrect,

        PlayGameEnergy,

        Other = -1

    }


}
