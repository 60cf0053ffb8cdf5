/*
 * A reusable dialog that works in yes/no or OK mode. OpenYesNo and OpenOK open the popup, fill
 * localised texts, show the matching buttons, activate one mood object, store the callback and set
 * the title sprite. Each button runs the stored callback at most once (true for OK and Yes, false
 * for No), clears it, and then closes. Close shuts the dialog without reopening the previous
 * screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public enum DialogMood
{
    Common,
    Happy,
    Dizzy
}

// Dialog type
public enum DialogType
{
    /// <summary>
    /// Energy has the value 0, so default(DialogType) is Energy, although both Open methods default
    /// to other.
    /// </summary>
    other = 1,
    Energy = 0,
}

public class DialogPopup : BaseUI

{
    #region Controls
    public Text title;

    public Text content;

    public Text yesLabel;

    public Text noLabel;

    public Text okLabel;

    public Image TitleImage;
    /// <summary>
    /// Indexed by (int)DialogMood; when the array is non-empty it needs an entry for every mood
    /// that gets passed in.
    /// </summary>
    public GameObject[] moods;

    public DialogMood mood;

    public GameObject okBtn;

    public GameObject yesBtn;

    public GameObject noBtn;

    //此callback用于OnClickYesBtn、OnClickNoBtn的委托
    public Action<bool> mOnClickDelegate;
    #endregion

    // Save the original pictures
    private Sprite defaultTitle;

    /// <summary>
    /// The sprite assigned in the editor is captured before any Open swaps it, so TitleSprite can
    /// restore it for every type other than Energy.
    /// </summary>
    void Awake ()
    {
        if (TitleImage != null) {
            defaultTitle = TitleImage.sprite;
            //需存初始态
        }
    }

    public override void UpdateUI ()
    {
        
    }

    // Use this for initialization
    void Start ()
    {
        // Plain assignment replaces any handler already on these buttons instead of adding to it.
        UIEventListener.Get (okBtn.gameObject).onClick = OnokBtnClick;
        UIEventListener.Get (yesBtn.gameObject).onClick = OnClickYesBtn;
        UIEventListener.Get (noBtn.gameObject).onClick = OnClickNoBtn;
    }

    /// <summary>
    /// Ons the ok button click.
  /// </summary>
  /// <param name="go">Go.</param>
    void OnokBtnClick (GameObject go)
    {
        if (mOnClickDelegate != null) {
            mOnClickDelegate (true);
            // The callback is cleared before Close, so a second click cannot run it again.
            mOnClickDelegate = null;
        }
        Close ();
    }

    //根据Type的类型去设置title的图片
    private Sprite TitleSprite (DialogType type)
    {
        switch (type) {
        case DialogType.Energy:
            return ResourcesSpriteManager.Instance.GetSpriteByName (ResourcesSpriteManager.SpriteType.Task, "energy_06");
        default:
            return defaultTitle;
        }
    }

    /// <summary>
    /// Ons the click yes button.
  /// </summary>
  /// <param name="go">Go.</param>
    public void OnClickYesBtn (GameObject go)
    {
        if (mOnClickDelegate != null) {
            mOnClickDelegate (true);
            mOnClickDelegate = null;
        }
        Close ();
    }

    public override void Close ()
    {
        // Closing here calls the base close that does not reopen the previous window.
        base.CloseAndNoOpenPreWind (true);
    }

    /// <summary>
    /// Ons the click no button.
  /// </summary>
  /// <param name="go">Go.</param>
    public void OnClickNoBtn (GameObject go)
    {
        if (mOnClickDelegate != null) {
            mOnClickDelegate (false);
            mOnClickDelegate = null;
        }
        Close ();
    }

    /// <summary>
    /// Every text argument is a localisation key, including the "Yes" and "No" defaults, which are
    /// looked up like any other key.
    /// </summary>
    public void OpenYesNo (string content, string title = "gui.DialogPopup.title", string yesLabel = "Yes", string noLabel = "No", Action<bool> callback = null, DialogMood mood = DialogMood.Common, DialogType type = DialogType.other)
    {
        Open (false);
        this.title.text = LocalisationManager.Instance.GetTextByKey (title);
        this.content.text = LocalisationManager.Instance.GetTextByKey (content);
        this.yesLabel.text = LocalisationManager.Instance.GetTextByKey (yesLabel);
        this.noLabel.text = LocalisationManager.Instance.GetTextByKey (noLabel);
        okBtn.SetActive (false);
        yesBtn.SetActive (true);
        noBtn.SetActive (true);
        if (moods.Length > 0) {
            for (int i = 0; i < moods.Length; i++)
                moods [i].SetActive (false);
            moods [(int)mood].SetActive (true);
        }
        // A new callback replaces any pending one from an earlier dialog without running it.
        mOnClickDelegate = callback;
        if (TitleImage != null)
            TitleImage.sprite = TitleSprite (type);
    }

    public void OpenOK (string content, string title = "gui.DialogPopup.title", string btnLabel = "OK", Action<bool> callback = null, DialogMood mood = DialogMood.Common, DialogType type = DialogType.other)
    {
        Open (false);
        this.title.text = LocalisationManager.Instance.GetTextByKey (title);
        this.content.text = LocalisationManager.Instance.GetTextByKey (content);
        okLabel.text = LocalisationManager.Instance.GetTextByKey (btnLabel);
        okBtn.SetActive (true);
        yesBtn.SetActive (false);
        noBtn.SetActive (false);
        if (moods.Length > 0) {
            for (int i = 0; i < moods.Length; i++)
                moods [i].SetActive (false);
            moods [(int)mood].SetActive (true);
        }
        mOnClickDelegate = callback;
        if (TitleImage != null)
            TitleImage.sprite = TitleSprite (type);
    }

    /// <summary>
    /// Maps each mood to an eye animation name and returns null for values outside the enum.
    /// </summary>
    private static string GetAnimName (DialogMood mood)
    {
        switch (mood) {
        case DialogMood.Common:
            return "EyeLook";
        case DialogMood.Happy:
            return "EyeLaugh";
        case DialogMood.Dizzy:
            return "EyeDizzy";
        }
        return null;
    }
}
