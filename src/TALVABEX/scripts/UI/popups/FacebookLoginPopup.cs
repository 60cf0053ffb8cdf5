/*
 * Login prompt that shows either a Facebook or a WeChat version, chosen by
 * LLParseManagerOURS.GameVersionController and by whether Profile reports a first Facebook login.
 * upDataFirstButton picks which of four button objects is visible. SetLoginExplain sets the icons,
 * the button color and the localized title and body, replacing %tag_target% with the platform
 * label. While enabled, the popup listens to success and failure events from both FacebookLoading
 * and WeChatManager; each one closes the popup and refreshes the buttons. The login button calls
 * FacebookManager.Login in both versions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class FacebookLoginPopup : BaseUI
{
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject LoginButton;
    [SerializeField]
    private Text TitleText;
    [SerializeField]
    private Text ContentText;

	[SerializeField]
	private GameObject fbFirstLogin, fbLogin;
	[SerializeField]
	private GameObject wxFirstLogin, wxLogin;

	[SerializeField]
	private Color blueColor;
	[SerializeField]
	private GameObject f_Icon;
	[SerializeField]
	private GameObject invite_Icon;

	[SerializeField]
	private Color greenColor;
	[SerializeField]
	private GameObject w_Icon;
	[SerializeField]
	private GameObject wechat_Icon;
	/// <summary>
	/// Public switch read by SetLoginExplain. When true, the invite text and icons take priority
	/// over the choice by version. A change only shows after the next UpdateUI or SetLoginExplain
	/// call.
	/// </summary>
	public bool isInviteOpen = false;
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable. UpdateFacebookLoginButton also clears it before
	/// closing, so repeated login events close the popup only once per enable.
	/// </summary>
	private bool isOpen = false;
    #region Methods

    void Start()
    {
        UIEventListener.Get(closeButton).onClick += ClosePopup;
        UIEventListener.Get(LoginButton).onClick += LoginFacebook;
        // Start sets the buttons and text once. Later the text is refreshed by UpdateUI and the
        // buttons by login events.
        upDataFirstButton();
        SetLoginExplain();
    }

    #endregion

    #region Facebook methods

	public override void OnEnable()
	{
		base.OnEnable();
		isOpen = true;
		// Success and failure from both platforms share the same two handlers, so every login
		// result ends in the same close-and-refresh.
		FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
		FacebookLoading.FBLoginFail += FacebookFailLogin;
		WeChatManager.WeChatLoginSuccess+=FacebookSuccessLogin;
		WeChatManager.WeChatLoginFail +=FacebookFailLogin;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		isOpen = false;
		// Removing exactly what OnEnable added leaves no handlers on these static events while the
		// popup is inactive.
		FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
		FacebookLoading.FBLoginFail -= FacebookFailLogin;
		WeChatManager.WeChatLoginSuccess-=FacebookSuccessLogin;
		WeChatManager.WeChatLoginFail -=FacebookFailLogin;
	}

    void UpdateFacebookLoginButton()
    {
        if (isOpen)
        {
            isOpen = false;
            CloseAndNoOpenPreWind(true);
        }
		// Runs whether or not the popup was open, so the button set always matches the latest
		// login state.
		upDataFirstButton();
    }

	void upDataFirstButton(){
		// Four-way choice between first login or returning user, and WeChat or Facebook. Each
		// branch activates exactly one of fbFirstLogin, fbLogin, wxFirstLogin and wxLogin and
		// hides the other three.
		if(!Profile.Instance.FirstLoginFacebook()){
			if(LLParseManagerOURS.Instance.GameVersionController()){
				fbFirstLogin.SetActive(false);
				fbLogin.SetActive(false);
				wxFirstLogin.SetActive(true);
				wxLogin.SetActive(false);
			}else{
				fbFirstLogin.SetActive(true);
				fbLogin.SetActive(false);
				wxFirstLogin.SetActive(false);
				wxLogin.SetActive(false);
			}
		}else{
			if(LLParseManagerOURS.Instance.GameVersionController()){
				fbFirstLogin.SetActive(false);
				fbLogin.SetActive(false);
				wxFirstLogin.SetActive(false);
				wxLogin.SetActive(true);
			}else{
				fbFirstLogin.SetActive(false);
				fbLogin.SetActive(true);
				wxFirstLogin.SetActive(false);
				wxLogin.SetActive(false);
			}
		}
	}

	void ShowWXorFB(){

	}

    void FacebookFailLogin()
    {
        UpdateFacebookLoginButton();
    }

    void FacebookSuccessLogin()
    {
        UpdateFacebookLoginButton();
    }

    void FacebookLoginNetwork()
    {
        UpdateFacebookLoginButton();
    }

    void FacebookLogout()
    {
        UpdateFacebookLoginButton();
    }

    #endregion

    #region Implementation of BaseUI

    public override void UpdateUI()
    {
        SetLoginExplain();
    }

    #endregion

    private void ClosePopup(GameObject obj = null)
    {
        CloseAndNoOpenPreWind(true);
    }

    private void LoginFacebook(GameObject obj)
    {
        FacebookManager.Login(false);
    }

	public void SetLoginExplain()
	{
		// All four icons are hidden first. Each branch below then sets every icon again, so
		// nothing from an earlier call stays visible.
		f_Icon.gameObject.SetActive(false);
		w_Icon.gameObject.SetActive(false);
		invite_Icon.gameObject.SetActive(false);
		wechat_Icon.gameObject.SetActive(false);

		// Invite mode leaves the login button color as it was and always puts the Facebook label
		// into the invite text.
		if (isInviteOpen) {
			f_Icon.gameObject.SetActive(true);
			w_Icon.gameObject.SetActive(false);
			invite_Icon.gameObject.SetActive(true);
			wechat_Icon.gameObject.SetActive(false);
								string message = LocalisationManager.Instance.GetTextByKey("gui.Hint.InviteRewardContent");
						 
						string title = LocalisationManager.Instance.GetTextByKey("gui.Hint.InviteRewardTitle");
						message = message.Replace("%tag_target%", "Facebook");
			ContentText.text = message;
			TitleText.text = title;
		} else {
			// WeChat version: green button, w_Icon and wechat_Icon. The body key depends on first
			// login, while the title key is shared.
			if (LLParseManagerOURS.Instance.GameVersionController()) {
				LoginButton.GetComponent<Image> ().color = greenColor;
				f_Icon.gameObject.SetActive (false);
				w_Icon.gameObject.SetActive (true);
				invite_Icon.gameObject.SetActive (false);
				wechat_Icon.gameObject.SetActive (true);
				string message = string.Empty;
				if (Profile.Instance.FirstLoginFacebook ()) {
					message = LocalisationManager.Instance.GetTextByKey ("gui.popup.loginfacebook.message");
				} else {
					message = LocalisationManager.Instance.GetTextByKey ("gui.facebook.first.loginContent");
				}
				 
				string title = LocalisationManager.Instance.GetTextByKey ("gui.popup.loginfacebook.title");
				// Same placeholder substitution as the other branches, using this branch's
				// platform label.
				message = message.Replace ("%tag_target%", "微信");
				ContentText.text = message;
				TitleText.text = title;
			} else {
				// The Facebook version mirrors the WeChat one, with a blue button and f_Icon and
				// invite_Icon shown.
				f_Icon.gameObject.SetActive (true);
				w_Icon.gameObject.SetActive (false);
				invite_Icon.gameObject.SetActive (true);
				wechat_Icon.gameObject.SetActive (false);
				LoginButton.GetComponent<Image> ().color = blueColor;
				string message = string.Empty;
				string title = LocalisationManager.Instance.GetTextByKey ("gui.popup.loginfacebook.title");
				if (Profile.Instance.FirstLoginFacebook ()) {
					message = LocalisationManager.Instance.GetTextByKey ("gui.popup.loginfacebook.message");
				} else {
					message = LocalisationManager.Instance.GetTextByKey ("gui.facebook.first.loginContent");
				}
				message = message.Replace ("%tag_target%", "Facebook");
				ContentText.text = message;
				TitleText.text = title;
			}
		}
	}
}
