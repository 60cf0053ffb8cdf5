/*
 * Settings popup that wires its buttons once, then shows a chosen subset of them and resizes its
 * scroll area to fit. UpdateUI runs InitButtonEvents and refreshes the sound and music toggles. It
 * then builds a dash-separated list of button indices with GetSetValue and passes it to the
 * SetValue setter. That setter hides the buttons, shows the listed ones in list order, and shifts
 * the panel, button area and version label by a height derived from the count. OnEnable and
 * OnDisable add and remove login listeners, and a Game Center login rebuilds the layout.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class SettingsPopup : BaseUI
{
    private const string SOUND_ON = "gui.popup.settings.soundon";
    private const string SOUND_OFF = "gui.popup.settings.soundoff";
    private const string MUSIC_ON = "gui.popup.settings.musicon";
    private const string MUSIC_OFF = "gui.popup.settings.musicoff";
    /// <summary>
    /// Label keys for the sound toggle; UpdateSoundState reads these rather than SOUND_ON and
    /// SOUND_OFF.
    /// </summary>
    private const string VOICE_ON = "gui.popup.settings.voiceon";
    private const string VOICE_OFF = "gui.popup.settings.voiceoff";

    [SerializeField]
    private Image soundOn;
    [SerializeField]
    private Image soundOff;
    [SerializeField]
    private Text soundsText;

    [SerializeField]
    private Image musicOn;
    [SerializeField]
    private Image musicOff;
    [SerializeField]
    private Text musicText;

    [SerializeField]
    private Image FacebookOn;
    [SerializeField]
    private Image FacebookOff;
    [SerializeField]
    private Text FacebookLogin;
    /// <summary>
    /// Marker shown by ShowFirstLoginButton only while Profile reports FirstLoginFacebook() as
    /// false.
    /// </summary>
    [SerializeField]
    private GameObject FacebookFirstShow;

    [SerializeField]
    private Text userId;
    [SerializeField]
    private Text versionsId;

    [SerializeField]
    private UITweenScale GameCenterScale;
    [SerializeField]
    private UITweenScale FacebookScale;

    /// <summary>
    /// Indexed by position as wired in InitButtonEvents: 0 rate, 1 sound, 2 music, 3 restore, 4
    /// redeem, 5 Facebook, 6 about, 7 Game Center, 8 close. SetValue's first loop never hides the
    /// last entry.
    /// </summary>
    [SerializeField]
    private List<GameObject> popupButtons;
    public RectTransform scrollRect;
    public RectTransform buttonsRect;
    public RectTransform versionRect;

    /// <summary>
    /// Filled once per button on the first init. savePos holds a start/end pair at 2i and 2i+1,
    /// saveDelay holds the tween delay, and savePos2 holds the scene local position used when
    /// openAni is false.
    /// </summary>
    private Vector3[] savePos;
    private Vector3[] savePos2;
    private float[] saveDelay;
    /// <summary>
    /// Selects the tween-driven path in InitButtonEvents and SetValue; when false, buttons are
    /// placed directly from savePos2.
    /// </summary>
    private bool openAni = false;

    /// <summary>
    /// Base height of the scroll area (t1), height and y of the button area (t2, t3), and y of the
    /// version label (t4); SetValue offsets each by the row difference dHeight.
    /// </summary>
    public float t1 = 1040f;
    public float t2 = 920f;
    public float t3 = -542f;
    public float t4 = -440f;

    /// <summary>
    /// Guards the one-time wiring so click handlers are not attached again on every UpdateUI.
    /// </summary>
    bool isInitButtons = false;

    /// <summary>
    /// Hides all buttons on every call; only the first call also fills the ID and version labels,
    /// attaches handlers and caches positions. Needs at least nine entries in popupButtons, since
    /// index 8 is wired directly.
    /// </summary>
    private void InitButtonEvents()
    {
        int length = popupButtons.Count;

        for (int i = 0; i < length; i++)
        {
            popupButtons[i].gameObject.SetActive(false);
        }

        if (!isInitButtons)
        {
            isInitButtons = true;
            
            userId.text = "ID:" + LLParseManagerOURS.Instance.userid;
            versionsId.text = "V" + SkyNet.GetVersionName();

            UIEventListener.Get(popupButtons[0]).onClick += RateTheGame;
            UIEventListener.Get(popupButtons[1]).onClick += SetSound;
            UIEventListener.Get(popupButtons[2]).onClick += SetMusic;
            UIEventListener.Get(popupButtons[3]).onClick += SetRestore;
            UIEventListener.Get(popupButtons[4]).onClick += SetRedeemCode;
            UIEventListener.Get(popupButtons[8]).onClick += ClosePopup;
            UIEventListener.Get(popupButtons[6]).onClick += OnAbout;

            // Only one of the Facebook (5) and Game Center (7) buttons gets a handler, chosen by
            // GameVersionController(); the active states set here are later overridden by
            // SetValue.
            if (!(LLParseManagerOURS.Instance).GameVersionController())
            {
                popupButtons[5].SetActive(true);
                popupButtons[7].SetActive(false);
                UIEventListener.Get(popupButtons[5]).onClick += SetLoginToFacebook;
            }
            else
            {
                popupButtons[5].SetActive(false);
                popupButtons[7].SetActive(true);
                UIEventListener.Get(popupButtons[7]).onClick += SetLoginToGamecenter;
            }

            // Positions are cached once, from the scene layout before SetValue moves anything, so
            // later layouts always offset from the original places instead of compounding shifts.
            savePos = new Vector3[length * 2];
            saveDelay = new float[length];
            savePos2 = new Vector3[length];
            for (int i = 0; i < length; i++)
            {
                if (openAni)
                {
                    UIScreenPosition uiScreenPosition = popupButtons[i].GetComponent<UIScreenPosition>();
                    if (uiScreenPosition != null)
                    {
                        savePos[i * 2] = uiScreenPosition.startPosition;
                        savePos[i * 2 + 1] = uiScreenPosition.endPosition;
                        saveDelay[i] = uiScreenPosition.delay;
                    }
                }
                savePos2[i] = popupButtons[i].GetComponent<RectTransform>().localPosition;
            }
        }
    }

    private void OnAbout(GameObject go)
    {
        UIManager.Get(UIScreens.HelpPopup).Open(false);
    }

    private void SetLoginToGamecenter(GameObject go)
    {

    }
    
    private void ShowFirstLoginButton()
    {
        if (Profile.Instance.FirstLoginFacebook())
        {
            FacebookFirstShow.gameObject.SetActive(false);
        }
        else
        {
            FacebookFirstShow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Takes dash-separated button indices such as 1-6-8 and shows those buttons in that order.
    /// Every entry must parse as an int inside popupButtons' range, or int.Parse or the list
    /// indexer throws; an empty string splits to one empty entry and fails to parse.
    /// </summary>
    public string SetValue
    {
        set
        {
            InitButtonEvents();

            string temp = value;
            string[] ids = temp.Split(new char[] { '-' });

            int popupCloseBtnIndex = popupButtons.Count - 1;
            int tIDsCount = ids.Length;
            // Each row is 102 units, and dHeight is the difference between listed entries and the
            // Count-1 non-close buttons. With nine buttons and 1-6-8, dHeight = 102 * (3 - 8) =
            // -510, so the scroll height is 1040 - 510 = 530 and the button area 920 - 510 = 410.
            float dHeight = 102 * (tIDsCount - popupCloseBtnIndex);

            scrollRect.sizeDelta = new Vector2(scrollRect.sizeDelta.x, t1 + dHeight);
            buttonsRect.sizeDelta = new Vector2(buttonsRect.sizeDelta.x, t2 + dHeight);
            // Subtracting dHeight/2 keeps the resized area centred: -542 + 255 = -287 in the
            // example above.
            buttonsRect.anchoredPosition = new Vector3(buttonsRect.anchoredPosition.x, t3 - dHeight / 2);

            // Every button except the last is hidden here; the listed ones are shown again below.
            for (int i = 0; i < popupCloseBtnIndex; i++)
            {
                popupButtons[i].gameObject.SetActive(false);
                if (openAni)
                {
                    UIScreenPosition uiPos = popupButtons[i].GetComponent<UIScreenPosition>();
                    if (uiPos != null)
                    {
                        uiPos.enabled = true;
                    }
                }

            }

            int index = 0;
            // Placement goes by slot i, the position in the list, not by the button index: the
            // i-th listed button takes slot i's cached position moved by dHeight/2.
            for (int i = 0; i < tIDsCount; i++)
            {
                index = int.Parse(ids[i]);

                if (openAni)
                {
                    UIScreenPosition uiScreenPosition = popupButtons[i].GetComponent<UIScreenPosition>();
                    if (uiScreenPosition != null)
                    {
                        uiScreenPosition.startPosition = savePos[i * 2];
                        uiScreenPosition.endPosition = new Vector3(savePos[i * 2 + 1].x, savePos[i * 2 + 1].y + dHeight / 2, savePos[i * 2 + 1].z);
                        uiScreenPosition.delay = saveDelay[i];
                        popupButtons[index].gameObject.SetActive(true);
                        uiScreenPosition.enabled = true;
                    }
                }
                else
                {
                    // Slot 7 takes the cached position of button 8 instead of button 7.
                    int nTemp = i == 7 ? 8 : i;
                    popupButtons[index].transform.localPosition = new Vector3(savePos2[nTemp].x, savePos2[nTemp].y + dHeight / 2, savePos2[nTemp].z);
                    popupButtons[index].gameObject.SetActive(true);
                }
            }
            index = ids.Length - 1;
            Vector3 pos = versionRect.transform.localPosition;
            // The version label gets the same half-height shift: -440 + 255 = -185 in the example.
            versionRect.transform.localPosition = new Vector3(pos.x, t4 - dHeight / 2, pos.z);
        }
    }

    private void RateTheGame(GameObject obj)
    {
        // Clears DlogManager.dlogPauseInfo before opening the external page.
        DlogManager.dlogPauseInfo = false;
        Application.OpenURL("https://game-community.example/");
    }

    /// <summary>
    /// Toggles sound effects from their current state and logs the choice, then refreshes the
    /// images and label from MusicManager.
    /// </summary>
    private void SetSound(GameObject obj)
    {
        if (!MusicManager.Instance.IsSoundsEnabled)
        {
			DlogManager.DlogButtonOnClick ("Settings.VoiceOn");
            MusicManager.Instance.EnableSounds();
        }
        else
        {
			DlogManager.DlogButtonOnClick 
			("Settings.VoiceOff");
            MusicManager.Instance.DisableSounds();
        }

        UpdateSoundState();
    }

    /// <summary>
    /// Shows exactly one of the on/off images and labels the toggle with the VOICE_ON or VOICE_OFF
    /// key.
    /// </summary>
    private void UpdateSoundState()
    {
        soundOff.gameObject.SetActive(!MusicManager.Instance.IsSoundsEnabled);
        soundOn.gameObject.SetActive(MusicManager.Instance.IsSoundsEnabled);
        soundsText.text = LocalisationManager.Instance.GetTextByKey(MusicManager.Instance.IsSoundsEnabled ? VOICE_ON : VOICE_OFF);
    }

    /// <summary>
    /// Same pattern as SetSound for music, logging DlogManager's MUSIC_ON or MUSIC_OFF names.
    /// </summary>
    private void SetMusic(GameObject obj)
    {
        if (!MusicManager.Instance.IsMusicEnabled)
        {
			DlogManager.DlogButtonOnClick 
			(DlogManager.MUSIC_ON);
            MusicManager.Instance.EnableMusic();
        }
        else
        {
			DlogManager.DlogButtonOnClick 
			(DlogManager.MUSIC_OFF);
            MusicManager.Instance.DisableMusic();
        }

        UpdateMusicState();
    }

    private void UpdateMusicState()
    {
        musicOff.gameObject.SetActive(!MusicManager.Instance.IsMusicEnabled);
        musicOn.gameObject.SetActive(MusicManager.Instance.IsMusicEnabled);
        musicText.text = LocalisationManager.Instance.GetTextByKey(MusicManager.Instance.IsMusicEnabled ? MUSIC_ON : MUSIC_OFF);
    }

    private void SetRestore(GameObject obj)
    {
        // Removing before adding keeps a single subscription even if the button is pressed again
        // before the reply arrives.
        ShopManager.RestorePurchasesEvent -= CallBackRestorePurchases;
        ShopManager.RestorePurchasesEvent += CallBackRestorePurchases;
        ShopManager.Instance.RestorePurchases();
    }

    private void CallBackRestorePurchases(string success)
    {
        // Unsubscribes first so the handler runs once per request; only the exact string success
        // counts, and any other reply shows the failure dialog.
        ShopManager.RestorePurchasesEvent -= CallBackRestorePurchases;
        if (success == "success")
        {
            UIManager.Instance.OpenDialog("gui.settings.purchases_restored", "gui.genericPopup.success", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
        else
        {
            UIManager.Instance.OpenDialog("gui.settings.purchases_restore_fail", "gui.genericPopup.failed", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
    }

    private void SetRedeemCode(GameObject obj)
    {
        UIManager.Get(UIScreens.RedeemCodePopup).Open(false);
    }

    /// <summary>
    /// Shows the redeemed or invalid-code dialog; only the exact string success counts as success.
    /// </summary>
    private void CallBackRedeemCode(string success)
    {
        ShopManager.RestorePurchasesEvent -= CallBackRedeemCode;
        if (success == "success")
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.RedeemedSuccessfully", "gui.genericPopup.success", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
        else
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.InvalidCode", "gui.genericPopup.failed", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
    }

    /// <summary>
    /// Logs in when no Facebook session exists, otherwise logs out.
    /// </summary>
    private void SetLoginToFacebook(GameObject obj)
    {
        if (!FacebookManager.IsLoggedIn)
        {
            FacebookManager.Login(false);
        }
        else
        {
            FacebookManager.Logout();
        }
    }

    /// <summary>
    /// Returns to the window beneath this one. If UIManager has it paused, it is reopened with
    /// isClosePreScreen true and the stack is popped. Otherwise this popup closes without reopening
    /// it and that window becomes the current screen.
    /// </summary>
    private void ClosePopup(GameObject obj)
    {
        BaseUI baseUI = UIManager.Instance.GetPreWindow();
        if (UIManager.Instance.HasPause(baseUI.ID))
        {
            baseUI.Open(true);
            UIManager.Instance.RemoveAtStack();
        }
        else
        {
            CloseAndNoOpenPreWind(false);
            UIManager.Instance.CurrentScreen = baseUI;
        }
    }

    /// <summary>
    /// Builds the index list for SetValue from fbState, the iOS settings flag, closeGoogleFunction
    /// and RedeemCode. Interior entries 7, 5, 2 and 4 are then cut and 8 is appended. Trace:
    /// 1-2-4-5-6 becomes 1-2-4-6, then 1-4-6, then 1-6, then 1-6-8, and each other branch also
    /// reduces to 1-6-8.
    /// </summary>
    private string GetSetValue(bool fbState = true)
    {
        string value = "0-1-2-3-4-5-6-8";

        if (fbState && OnLineSetting.instance.IosSettingShow && !Profile.Instance.closeGoogleFunction)
        {
            value = OnLineSetting.instance.RedeemCode ? "1-2-4-5-6" : "1-2-5-6";
        }
        else
        {
            value = OnLineSetting.instance.RedeemCode ? "1-2-4-6" : "1-2-6";
        }

        // Only entries with a dash on both sides match, so the first and last entries are never
        // cut.
        string temp = "-7-";
        if (value.IndexOf(temp) != -1)
        {
            value = value.Replace(temp, "-");
        }

        temp = "-5-";
        if (value.IndexOf(temp) != -1)
        {
            value = value.Replace(temp, "-");
        }

        temp = "-2-";
        if (value.IndexOf(temp) != -1)
        {
            value = value.Replace(temp, "-");
        }

        temp = "-4-";
        if (value.IndexOf(temp) != -1)
        {
            value = value.Replace(temp, "-");
        }

        value = value + "-8";
        return value;
    }

    /// <summary>
    /// Refreshes the toggles and rebuilds the layout. fbState is !GameCenterSuccess when
    /// GameVersionController() is true, and true otherwise.
    /// </summary>
    public override void UpdateUI()
    {
        InitButtonEvents();
        UpdateMusicState();
        UpdateSoundState();
        SetValue = GetSetValue((LLParseManagerOURS.Instance).GameVersionController() ? !SingletonMonoBehaviour<GameCenterManager>.Instance.GameCenterSuccess : true);
        UpdateFacebookLoginButton();
    }

    /// <summary>
    /// The three handlers added here are removed in OnDisable, so re-enabling does not stack them.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
        FacebookLoading.FBLoginFail += FacebookFailLogin;
        LLParseManagerOURS.LoginCallBack += GameCenterLogin;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
        FacebookLoading.FBLoginFail -= FacebookFailLogin;
        LLParseManagerOURS.LoginCallBack -= GameCenterLogin;
    }

    /// <summary>
    /// Rebuilds the button layout with fbState false whenever the login callback fires.
    /// </summary>
    private void GameCenterLogin()
    {
        SetValue = GetSetValue(false);

        Debug.LogError("------------------------------");
    }

    private void UpdateFacebookLoginButton()
    {
    }

    private void FacebookFailLogin()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookSuccessLogin()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookLoginNetwork()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookLogout()
    {
        UpdateFacebookLoginButton();
    }
}
