/*
 * Popup with QQ and WeChat buttons, each shown only if SkyNet reports that app installed. That
 * check runs once in Start, and each handler repeats it before calling SkyNet.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharePopup : BaseUI
{
    [SerializeField]
    GameObject QQButton;
    [SerializeField]
    GameObject WXButton;
    [SerializeField]
    GameObject CloseButton;

    void Start()
    {
        UIEventListener.Get(QQButton).onClick = QQShare;
        UIEventListener.Get(WXButton).onClick = WXShare;
        UIEventListener.Get(CloseButton).onClick = CloseWindow;

        QQButton.gameObject.SetActive(SkyNet.isInstalledQQ());
        WXButton.gameObject.SetActive(SkyNet.isInstalledWeChat());
    }

    void QQShare(GameObject obj)
    {
        Debug.LogError("inivteqq 1.0");
        if (SkyNet.isInstalledQQ())
        {
            SkyNet.OnQQShare();
        }
    }

    /// <summary>
    /// The WeChat button calls SkyNet's invite entry point, while QQ calls the share one.
    /// </summary>
    void WXShare(GameObject obj)
    {
        Debug.LogError("inivtewx 1.0");
        if (SkyNet.isInstalledWeChat())
        {
            SkyNet.OnWeChatInvite();
        }
    }

    void CloseWindow(GameObject obj)
    {
        CloseAndNoOpenPreWind(true);
    }

    public override void UpdateUI()
    {

    }
}
