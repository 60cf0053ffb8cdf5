/*
 * Feedback form that sends an email and a message through LLParseManagerOURS.UserFeedBack and
 * reacts to the result events. IsSend blocks repeat sends while a request is pending. It is
 * cleared on error, on an improper-string response and in UpdateUI. Success shows dialog 0 and
 * closes the popup. Events are added in OnEnable and removed in OnDisable, so results that arrive
 * while the popup is inactive are not seen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class FeedbackPopup : BaseUI
{
    [SerializeField]
    private GameObject SendButton;

    [SerializeField]
    private InputField fieldEmail;

    [SerializeField]
    private InputField fieldContack;

    [SerializeField]
    private GameObject EmailError;

    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private ShowDialog DialogObj;

    private bool IsSend;
    #region Methods

    void Start()
    {
        // Assigning with = replaces any existing click handler on these buttons instead of adding
        // one.
        UIEventListener.Get(SendButton).onClick = SendContackMes;
        UIEventListener.Get(CloseButton).onClick = CloseThisPopup;
        fieldContack.text = " ";
        fieldContack.placeholder.enabled = true;
        EmailError.gameObject.SetActive(false);
    }

    public void IniteFeedBack()
    {
        fieldEmail.text = string.Empty;
        fieldContack.text = string.Empty;
        EmailError.gameObject.SetActive(false);
    }

    #endregion

    #region Event Handlers

    private void OnEnable()
    {
        LLParseManagerOURS.FeedBackSuccess += FeedBackSuccess;
        LLParseManagerOURS.FeedBackError += FeedBackError;
        LLParseManagerOURS.FeedImproperString += FeedImproperString;
    }

    private void OnDisable()
    {
        LLParseManagerOURS.FeedBackSuccess -= FeedBackSuccess;
        LLParseManagerOURS.FeedBackError -= FeedBackError;
        LLParseManagerOURS.FeedImproperString -= FeedImproperString;
    }

    private void FeedImproperString()
    {
        IsSend = false;
    }


    #endregion

    #region Events 

    private void SendContackMes(GameObject obj)
    {
        // Blocks a second send while IsSend is true. That lasts until an error or improper-string
        // event, or until UpdateUI runs on the next refresh.
        if (IsSend)
            return;

        string email = fieldEmail.text;
        string contack = fieldContack.text;

        // Both fields must be non-empty. Otherwise dialog 2 is shown and nothing is sent. Text
        // made only of spaces counts as non-empty.
        if (!email.Equals(string.Empty) && !contack.Equals(string.Empty))
        {
            // The offline check runs before IsSend is set, so the user can try again once
            // connected.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                UIManager.Instance.OpenDialog(
                    "gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other, null
                );
                return;
            }
            LLParseManagerOURS.Instance.UserFeedBack(email, contack);
            IsSend = true;
        }
        else {
            DialogObj.Show(2);
        }

    }

    private void CloseThisPopup(GameObject obj)
    {
        CloseAndNoOpenPreWind(true);
    }

    #endregion
    #region Other methods
    /// <summary>
    /// IsSend is left true here. The close means the next UpdateUI resets it before another send.
    /// </summary>
    private void FeedBackSuccess()
    {
        EmailError.gameObject.SetActive(false);
        DialogObj.Show(0);
        CloseAndNoOpenPreWind(true);
    }

    private void FeedBackError()
    {
        IsSend = false;
        DialogObj.Show(1);
    }

    #endregion

    #region Implementation of BaseUI

    public override void UpdateUI()
    {
        // Resetting on each refresh lets a reopened popup send again, even after an earlier
        // success.
        IsSend = false;
        IniteFeedBack();
    }

    #endregion
}
