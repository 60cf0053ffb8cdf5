/*
 * Drives a login button that starts a Facebook or WeChat login, shows a loading indicator while it
 * waits, and passes the result on through the static FBLoginSuccess and FBLoginFail actions. A
 * click picks the provider and calls ShowLoading, which hides the login buttons and starts a
 * ten-second timeout. Whichever comes first, a provider callback or the timeout, hides the
 * indicator. Provider events are subscribed in OnEnable and removed in OnDisable, so results
 * arrive only while this object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookLoading : MonoBehaviour
{

    [SerializeField]
    GameObject LoadingObj;

    [SerializeField]
    GameObject FirstLogin;
    [SerializeField]

    GameObject GeneralLogin;

    public static System.Action FBLoginSuccess;//登录成功事件
    public static System.Action FBLoginFail; // 登录失败事件
    public System.Action<GameObject> eventCall;
    // Use this for initialization
    void Start()
    {
        if (LoadingObj)
        {
            LoadingObj.gameObject.SetActive(false);
            // The click handler is wired only when a loading object is assigned, because
            // ShowLoading activates LoadingObj without a null check.
            UIEventListener.Get(this.gameObject).onClick = ButtonOnClick;
        }
    }
    /// <summary>
    /// 显示登陆中特效
    /// </summary>
    public void ShowLoading()
    {
        if (FirstLogin)
        {
            FirstLogin.gameObject.SetActive(false);
        }
        if (GeneralLogin)
        {
            GeneralLogin.gameObject.SetActive(false);
        }
        LoadingObj.gameObject.SetActive(true);
        // Each call starts a new timeout coroutine, and one that is still running from an earlier
        // click also fires when its ten seconds pass.
        StartCoroutine(LoadingTime());
    }


    IEnumerator LoadingTime()
    {
        yield return new WaitForSeconds(10);
        // If the indicator is still active after ten seconds, no login callback hid it. A login
        // button comes back: GeneralLogin when FirstLoginFacebook() is true, otherwise FirstLogin.
        // An error is also logged.
        if (LoadingObj.gameObject.activeSelf)
        {
            if (Profile.Instance.FirstLoginFacebook())
            {
                if (GeneralLogin)
                {
                    GeneralLogin.gameObject.SetActive(true);
                }
            }
            else
            {
                if (FirstLogin)
                {
                    FirstLogin.gameObject.SetActive(true);
                }
            }

            UnityEngine.Debug.LogError("-----------网络异常-----------");
        }

        // Runs whether or not the timeout branch fired, so the indicator never stays up past ten
        // seconds.
        HideLoading();
    }

    public void HideLoading()
    {
        if (LoadingObj)
            LoadingObj.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        FacebookManager.OnLoginFailedEvent += FacebookFailLogin;
        FacebookManager.OnLoginSuccessEvent += FacebookSuccessLogin;
        FacebookManager.OnLoginNetWork += FacebookLoginNetwork;
        FacebookManager.OnLogoutEvent += FacebookLogout;
        WeChatManager.WeChatLoginSuccess += FacebookSuccessLogin; //微信登陆成功
        WeChatManager.WeChatLoginFail += FacebookFailLogin; //微信登陆失败
    }
    void OnDisable()
    {
        // Hides the indicator while the handlers are detached, since no result could arrive to
        // hide it later.
        HideLoading();
        FacebookManager.OnLoginSuccessEvent -= FacebookSuccessLogin;
        FacebookManager.OnLoginNetWork -= FacebookLoginNetwork;
        FacebookManager.OnLoginFailedEvent -= FacebookFailLogin;
        FacebookManager.OnLogoutEvent -= FacebookLogout;
        WeChatManager.WeChatLoginSuccess -= FacebookSuccessLogin; //微信登陆成功
        WeChatManager.WeChatLoginFail -= FacebookFailLogin; //微信登陆失败
    }
    /// <summary>
    /// 主界面按钮回调
    /// </summary>
    /// <param name="obj"></param>
    void ButtonOnClick(GameObject obj)
    {

        // When GameVersionController() returns false, the Facebook path is taken, and it is
        // skipped entirely, with no indicator, when the SDK already reports a session. When it
        // returns true, WeChat is used. eventCall is raised in every case.
        if (!LLParseManagerOURS.Instance.GameVersionController())
        {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                FacebookManager.Login(false);
                ShowLoading();
            }

        }
        else
        {
            WeChatManager.WeChatLogin();
            ShowLoading();
        }
        if (eventCall != null)
        {
            eventCall(gameObject);
        }


    }

    void FacebookFailLogin()
    {
        //登录facebook失败
        if (FBLoginFail != null)
        {
            FBLoginFail();
        }
        HideLoading();
    }

    void FacebookSuccessLogin()
    {
        //登录facebook成功
        UnityEngine.Debug.LogError("----------FacebookSuccessLogin-----");
        // The indicator is hidden before listeners run, so a success listener already sees it off.
        HideLoading();
        if (FBLoginSuccess != null)
        {
            FBLoginSuccess();
        }

    }

    /// <summary>
    /// Network errors and logout are both reported to listeners as a login failure, then the
    /// indicator is hidden.
    /// </summary>
    void FacebookLoginNetwork()
    {
        if (FBLoginFail != null)
        {
            FBLoginFail();
        }
        HideLoading();
    }

    void FacebookLogout()
    {
        if (FBLoginFail != null)
        {
            FBLoginFail();
        }
        HideLoading();
    }
}
