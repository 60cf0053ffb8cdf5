/*
 * Popup that previews a picture and offers a WeChat share. Open shows only the Chinese share
 * button, sets the localised message and plays the scale, alpha and rotation tweens. Sharing and
 * closing both go through CloseWindow, which closes the popup and rewinds the tweens so the next
 * Open animates from the start.
 */
using UnityEngine;
using UnityEngine.UI;


public class SharePicturePopup : BaseUI
{
    [SerializeField]
    Text msgText;
    [SerializeField]
    GameObject CHShareButton;
    [SerializeField]
    GameObject ENShareButton;
    [SerializeField]
    GameObject CloseButton;

    [SerializeField]
    RawImage SharePicture;

	[SerializeField]
	private GameObject BGImage;
	[SerializeField]
	private GameObject ButtonContent;

	[SerializeField]
	UITweenScale ScaleTween;

	[SerializeField]
	TweenAlpha AlphaTween;

	[SerializeField]
	UITweenRotation RotationTween;

    void Start()
    {
        // Assigning with = replaces any earlier handler instead of adding another.
        UIEventListener.Get(CHShareButton).onClick = OnPictureShare;
        UIEventListener.Get(ENShareButton).onClick = OnPictureShare;
        UIEventListener.Get(CloseButton).onClick = OnCloseWindow;
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        ENShareButton.SetActive(false);
        CHShareButton.SetActive(true);

        msgText.text = LocalisationManager.Instance.GetTextByKey("dskyshareKey1");

		ScaleTween.Play(true);
		AlphaTween.Play(true);
		RotationTween.Play(true);
    }

    void OnCloseWindow(GameObject obj)
    {
		CloseWindow();
    }

    void OnPictureShare(GameObject obj)
    {
        // Without WeChat it shows a dialog with literal, non-localised text and leaves the popup
        // open.
        if (SkyNet.isInstalledWeChat())
        {
            DRAROLIXScreenShotManager.Instance.SharePhoto();
            CloseWindow();
        }
        else
        {
            UIManager.Instance.OpenDialog("请安装微信客户端", "gui.DialogPopup.title.tips", "确定", null, DialogMood.Common, DialogType.other, null);
        }
    }

    void CloseWindow()
    {
        CloseAndNoOpenPreWind(true);

		ScaleTween.ResetToBeginning ();
		AlphaTween.ResetToBeginning ();
		RotationTween.ResetToBeginning ();
    }

    public override void UpdateUI()
    {

    }
}
