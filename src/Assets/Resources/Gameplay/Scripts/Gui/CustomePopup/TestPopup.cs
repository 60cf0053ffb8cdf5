/*
 * Provides a reusable dialog that shows either a yes/no pair or a single OK button, with a title,
 * text and an optional mood object, and reports the choice to a one-shot callback. OpenYesNo and
 * OpenOK open the popup, fill the labels, toggle the buttons and store the callback. OnClickYesBtn
 * and OnClickNoBtn invoke the callback with true or false, clear it and close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TestPopup : BaseUI
{
    public Text title;
    public Text content;
    public Text yesLabel;
    public Text noLabel;
    public Text okLabel;
    public GameObject[] moods;
    public GameObject okBtn;
    public GameObject yesBtn;
    public GameObject noBtn;
    public GameObject DialogBtn;
    /// <summary>
    /// Invoked at most once per opening, because the click handlers set it to null after calling
    /// it.
    /// </summary>
    public Action<bool> mOnClickDelegate;

    public override void UpdateUI()
    {
    }
    void Start()
    {

        // Plain assignment replaces any other click handler on these objects; the OK button
        // reports true through the yes path.
        UIEventListener.Get(okBtn.gameObject).onClick = OnokBtnClick;
        UIEventListener.Get(DialogBtn.gameObject).onClick = OnDialogBtnClick;
    }

    private void OnokBtnClick(GameObject go)
    {
        OnClickYesBtn();
    }

    private void OnDialogBtnClick(GameObject go)
    {
        // Opens a fixed informational dialog through UIManager without touching this popup's
        // callback.
        UIManager.Instance.OpenDialog("敬请期待！", "提示", "OK", null);
    }

    public void OnClickYesBtn()
    {
        if (mOnClickDelegate != null)
        {
            mOnClickDelegate(true);
            mOnClickDelegate = null;
        }
        Close();
    }

    public override void Close()
    {
        base.CloseAndNoOpenPreWind(true);
    }

    public void OnClickNoBtn()
    {
        if (mOnClickDelegate != null)
        {
            mOnClickDelegate(false);
            mOnClickDelegate = null;
        }
        Close();
    }

    public void OpenYesNo(string content,
        string title = "", string yesLabel = "是", string noLabel = "否",
        Action<bool> callback = null, DialogMood mood = DialogMood.Common)
    {
        Open();
        this.title.text = title;
        this.content.text = content;
        this.yesLabel.text = yesLabel;
        this.noLabel.text = noLabel;
        this.okBtn.SetActive(false);
        this.yesBtn.SetActive(true);
        this.noBtn.SetActive(true);
        // Every mood object is hidden and the one at the enum's integer value is shown, so the
        // array needs an entry for each mood used; an empty array skips this step.
        if (moods.Length > 0)
        {
            for (int i = 0; i < moods.Length; i++)
            {
                moods[i].SetActive(false);
            }
            moods[(int)mood].SetActive(true);
        }

        this.mOnClickDelegate = callback;
    }

    public void OpenOK(string content,
        string title = "", string btnLabel = "确定",
        Action<bool> callback = null, DialogMood mood = DialogMood.Common)
    {
        Open();
        this.title.text = title;
        this.content.text = content;
        this.okLabel.text = btnLabel;
        this.okBtn.SetActive(true);
        this.yesBtn.SetActive(false);
        this.noBtn.SetActive(false);
        if (moods.Length > 0)
        {
            for (int i = 0; i < moods.Length; i++)
            {
                moods[i].SetActive(false);
            }
            moods[(int)mood].SetActive(true);
        }

        this.mOnClickDelegate = callback;
    }

    private static string GetAnimName(DialogMood mood)
    {
        // Maps a mood to an animation name; any mood without a case gives null.
        switch (mood)
        {
            case DialogMood.Common:
                return "EyeLook";
            case DialogMood.Happy:
                return "EyeLaugh";
            case DialogMood.Dizzy:
                return "EyeDizzy";
            default:
                return null;
        }
    }
}
