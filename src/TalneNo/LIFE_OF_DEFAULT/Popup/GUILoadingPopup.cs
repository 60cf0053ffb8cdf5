/*
 * Shows a loading popup whose progress tween spins while it is visible. For Facebook loading it
 * polls each frame until the logins and texture downloads finish, then hides itself. While the
 * popup is enabled, a login failure from either manager also closes it.
 */
using System.Collections;
using UnityEngine;
using System;
using Facebook;

public class GUILoadingPopup : GUIDialogPopup
{
    public bool IsFacebookLoading { get; set; }
    
    protected override bool IsPopupIgnoreBlockTouches
    {
        get { return true; }
    }

    [SerializeField]
    TweenRotation progressbarTween;

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        base.Show(onFinished, immediately, delay, callInvokes);

        gameObject.SetActive(true);

        if (IsFacebookLoading)
        {
            // The coroutine is started by name so that Hide can stop it by the same string.
            StartCoroutine("CheckEndOfLoading");
        }

        progressbarTween.enabled = true;
    }

    public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        progressbarTween.enabled = false;

        StopCoroutine("CheckEndOfLoading");

        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    public void SetMessageText(string text)
    {
        Message.text = text;
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();

        // The subscriptions are paired with OnDisable so that a disabled popup is not hidden by
        // later failures.
        FacebookManager.OnLoginFailedEvent += Hide;
        LLParseManager.OnLoginFailedEvent += Hide;
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
        
        FacebookManager.OnLoginFailedEvent -= Hide;
        LLParseManager.OnLoginFailedEvent -= Hide;
    }
    
    IEnumerator CheckEndOfLoading()
    {
        bool finished = false;

        while (!finished)
        {
            // The flag is reset to true on each pass and then ANDed, so all four conditions must
            // hold in the same frame.
            finished = true;

            finished &= FacebookManager.IsLoggedIn;
            finished &= SingletonMonoBehaviour<LLParseManager>.Instance.IsLoggedIn;
            finished &= !SingletonMonoBehaviour<LLParseManager>.Instance.IsLoginInProcess;
            finished &= !TextureCache.HasIncompleteDownloads;

            yield return new WaitForEndOfFrame();
        }

        Hide();
    }
}
