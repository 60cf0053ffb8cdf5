/*
 * Settings popup with six wired buttons: account, mail, redeem code, sound, about and close.
 * UpdateUI runs the one-time InitButtonEvents, which fills the ID and version labels, attaches
 * handlers, shows the redeem button and syncs the sound toggle; UpdateUI then refreshes the sound
 * state again. The sound button switches sound effects and music together. SetValue can still
 * activate a dash-separated subset of buttons but, unlike the older popup, it does not resize or
 * move anything.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class SettingsPopup_new : BaseUI
{
    private const string SOUND_ON = "gui.popup.settings.soundon";
    private const string SOUND_OFF = "gui.popup.settings.soundoff";
    private const string MUSIC_ON = "gui.popup.settings.musicon";
    private const string MUSIC_OFF = "gui.popup.settings.musicoff";
    private const string VOICE_ON = "gui.popup.settings.voiceon";
    private const string VOICE_OFF = "gui.popup.settings.voiceoff";

    [SerializeField]
    private Image soundOn;
    [SerializeField]
    private Image soundOff;
    [SerializeField]
    private Text soundsText;

    [SerializeField]
    private Text userId;
    [SerializeField]
    private Text versionsId;

    /// <summary>
    /// Indexed by position as wired in InitButtonEvents: 0 account, 1 mail, 2 redeem code, 3 sound,
    /// 4 about, 5 close. At least six entries are needed, and SetValue treats the last one as the
    /// close button.
    /// </summary>
    [SerializeField]
    private List<GameObject> popupButtons;

    private Vector3[] savePos;
    private Vector3[] savePos2;
    private float[] saveDelay;
    /// <summary>
    /// Selects SetValue's tween path; when false, listed buttons are only activated.
    /// </summary>
    private bool openAni = false;

    public float t1 = 1040f;
    public float t2 = 920f;
    public float t3 = -542f;
    public float t4 = -440f;

    bool isInitButtons = false;

    /// <summary>
    /// Its body runs only on the first call: it fills the labels, attaches handlers, forces the
    /// redeem button visible and syncs the sound toggle. It neither hides buttons nor caches
    /// positions.
    /// </summary>
    private void InitButtonEvents()
    {
        if (!isInitButtons)
        {
            isInitButtons = true;
            userId.text = "ID:" + LLParseManagerOURS.Instance.userid;
            versionsId.text = "V" + SkyNet.GetVersionName();

            UIEventListener.Get(popupButtons[0]).onClick += OnClickAccount;
            UIEventListener.Get(popupButtons[1]).onClick += OnClickMail;
            UIEventListener.Get(popupButtons[2]).onClick += SetRedeemCode;
            UIEventListener.Get(popupButtons[3]).onClick += SetSound;
            UIEventListener.Get(popupButtons[4]).onClick += OnAbout;
            UIEventListener.Get(popupButtons[5]).onClick += ClosePopup;
            popupButtons[2].SetActive(true);
            UpdateSoundState();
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
       
    }

    /// <summary>
    /// Hides all buttons but the last, then activates each listed index; dHeight only feeds the
    /// animated end position. Non-numeric entries or an empty string make int.Parse throw, and
    /// indices outside popupButtons throw from the list indexer.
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
            float dHeight = 102 * (tIDsCount - popupCloseBtnIndex);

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
                    int nTemp = i == 7 ? 8 : i;
                    popupButtons[index].gameObject.SetActive(true);
                }
            }
            index = ids.Length - 1;
        }
    }

    private void RateTheGame(GameObject obj)
    {
        DlogManager.dlogPauseInfo = false;
        Application.OpenURL("https://game-community.example/");
    }

    /// <summary>
    /// Sound effects and music switch together, keyed on the sound state. If sounds are off, both
    /// are enabled even when music was already on, and the label reflects sounds only.
    /// </summary>
    private void SetSound(GameObject obj)
    {
        if (!MusicManager.Instance.IsSoundsEnabled)
        {
            DlogManager.DlogButtonOnClick("Settings.VoiceOn");
            MusicManager.Instance.EnableSounds();
            MusicManager.Instance.EnableMusic();
        }
        else
        {
            DlogManager.DlogButtonOnClick
            ("Settings.VoiceOff");
            MusicManager.Instance.DisableSounds();
            MusicManager.Instance.DisableMusic();
        }

        UpdateSoundState();
    }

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

    private void UpdateMusicState()
    {

    }

    private void SetRestore(GameObject obj)
    {
        // Removing before adding keeps a single subscription across repeated presses.
        ShopManager.RestorePurchasesEvent -= CallBackRestorePurchases;
        ShopManager.RestorePurchasesEvent += CallBackRestorePurchases;
        ShopManager.Instance.RestorePurchases();
    }

    private void CallBackRestorePurchases(string success)
    {
        // Unsubscribes so it runs once per request; any reply other than the exact string success
        // shows the failure dialog.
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

    /// <summary>
    /// Opens the redeem view through the SkyNet interface from LoadSkyNet rather than through a
    /// UIManager popup.
    /// </summary>
    private void SetRedeemCode(GameObject obj)
    {
        LoadSkyNet.Instance.GetISkyNet().OpenCDKeyView();  
    }

    private void CallBackRedeemCode(string success)
    {
        // Only the exact string success shows the redeemed dialog; anything else shows the
        // invalid-code one.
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
    /// A paused window beneath is reopened with isClosePreScreen true and popped from the stack;
    /// otherwise this popup closes without reopening it and that window becomes the current screen.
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
    /// Returns the same fixed list whatever fbState is.
    /// </summary>
    private string GetSetValue(bool fbState = true)
    {
        string value = "0-1-2-3-4-5-6-8-9"; 
        return value;
    }

    /// <summary>
    /// SetValue is not called here, so the active buttons are those set in the scene plus the
    /// redeem button shown by InitButtonEvents.
    /// </summary>
    public override void UpdateUI()
    {
        InitButtonEvents();
        UpdateMusicState();
        UpdateSoundState();
        UpdateFacebookLoginButton();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    private void GameCenterLogin()
    {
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

    /// <summary>
    /// Opens the account popup over this one, passing false for isClosePreScreen; OnClickMail does
    /// the same for the message popup.
    /// </summary>
    private void OnClickAccount(GameObject go)
    {
        UIManager.Get(UIScreens.AccountPopup).Open(false);
    }

    private void OnClickMail(GameObject go)
    {
        UIManager.Get(UIScreens.MessageUIPopup).Open(false);
    }
}
