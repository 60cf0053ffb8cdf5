/*
 * Button for one challenge type that passes its tk2d UI item's click on as its own OnClick event,
 * carrying itself so a listener can tell buttons apart. Its colours come from outside:
 * SetButtonActive swaps two given colours between background and label, and DisableButton applies
 * colours given for that state.
 */
using System;
using UnityEngine;

public class SelectChallengeButton : MonoBehaviour
{
    [SerializeField]
    private Challenge.ChallengeType challengeType;

    [SerializeField]
    private tk2dBaseSprite background;

    [SerializeField]
    private tk2dTextMesh label;

    [SerializeField]
    private GUILayoutCell cell;

    public Challenge.ChallengeType ChallengeType
    {
        get
        {
            return challengeType;
        }
    }

    public tk2dTextMesh Label
    {
        get
        {
            return label;
        }
    }

    public GUILayoutCell Cell
    {
        get
        {
            return cell;
        }
    }

    /// <summary>
    /// Fetches the tk2d UI item on first use and caches it, so callers can use it before Start
    /// runs.
    /// </summary>
    public tk2dUIItem Button
    {
        get
        {
            if (button == null)
            {
                button = GetComponent<tk2dUIItem>();
            }

            return button;
        }
    }

    public event Action<SelectChallengeButton> OnClick;

    private tk2dUIItem button;

    private void Start()
    {
        Button.OnClick += Clicked;
    }

    public void SetButtonActive(bool active, Color activeBackColor, Color activeTextColor, bool enableButton)
    {
        SetButtonActive(active, activeBackColor, activeTextColor);
        Button.enabled = enableButton;
    }

    /// <summary>
    /// Example: with active true the background gets activeBackColor and the label gets
    /// activeTextColor; with false they swap, and the background gets activeTextColor.
    /// </summary>
    public void SetButtonActive(bool active, Color activeBackColor, Color activeTextColor)
    {
        this.background.color = (active ? activeBackColor : activeTextColor);
        this.label.color = (active ? activeTextColor : activeBackColor);
    }

    public void DisableButton(bool afterSession, Color disabledColor, Color textColor)
    {
        this.background.color = disabledColor;
        this.label.color = textColor;
        // The button stays clickable only when afterSession is true.
        this.Button.enabled = afterSession;
    }

    private void Clicked()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
}
