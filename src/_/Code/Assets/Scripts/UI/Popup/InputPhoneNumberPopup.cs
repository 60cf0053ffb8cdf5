/*
 * Popup that collects a phone number and submits it through LLParseManagerOURS. The confirm button
 * strips spaces and accepts only an 11-character result; anything else opens an error dialog. The
 * submit result comes back through a static event subscribed in Start. Success closes the popup
 * and shows a configurable tip, and failure shows a fixed error dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputPhoneNumberPopup : BaseUI
{
    [SerializeField]
    private InputField m_inputField;
    [SerializeField]
    private GameObject m_sureButton;
    [SerializeField]
    private GameObject m_closeButton;

    /// <summary>
    /// The button fields are null-checked, so a popup without them still wires the submit-result
    /// event.
    /// </summary>
    void Start()
    {
        if (null != m_sureButton)
        {
            UIEventListener.Get(m_sureButton).onClick += OnClickSureButton;
        }

        if (null != m_closeButton)
        {
            UIEventListener.Get(m_closeButton).onClick += OnClickCloseButton;
        }

        LLParseManagerOURS.OnSubmitPhoneNumberResult += OnSubmitNumberResult;
    }
    public  override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
       
    }
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// The input is cleared each time the UI is refreshed.
    /// </summary>
    public override void UpdateUI()
    {
        if(null != m_inputField)
        {
            m_inputField.text = string.Empty;
        }
    }

    void OnClickCloseButton(GameObject go)
    {
        CloseAndNoOpenPreWind();
    }

    void OnClickSureButton(GameObject go)
    {
        string inputNumber = string.Empty;
        if (CheckInputNumber(ref inputNumber))
        {
         
            LLParseManagerOURS.Instance.SubmitPhoneNumber(inputNumber);
        }
        else
        {
            UIManager.Instance.OpenDialog("您输入的手机号码不正确，请重新输入!","gui.DialogPopup.title.tips","确定", null, DialogMood.Common, DialogType.other);
        }
    }

    /// <summary>
    /// Only spaces are removed, and length is the sole check. For example, "123 4567 8901" becomes
    /// "12345678901" and passes.
    /// </summary>
    bool CheckInputNumber(ref string number)
    {
        if(null != m_inputField)
        {
            number = m_inputField.text.Replace(" ", string.Empty);
            return number.Length == 11;
        }
        return false;
    }

    void OnSubmitNumberResult(bool success)
    {
        if (success)
        {
            CloseAndNoOpenPreWind();
          
         
           // An empty configured tip falls back to the built-in success text.
           string tips = OnLineSetting.instance.SumbitPhoneCardTips;
            if (tips == string.Empty)
                tips = "提交手机号码成功!";
            UIManager.Instance.OpenDialog(tips, "gui.DialogPopup.title.tips", "确定", null, DialogMood.Common, DialogType.other);
        }
        else
        {
            UIManager.Instance.OpenDialog("提交手机号码失败!", "gui.DialogPopup.title.tips", "确定", null, DialogMood.Common, DialogType.other);
        }
    }
}
