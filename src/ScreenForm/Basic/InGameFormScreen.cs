/*
 * Screen with three clickable children looked up by name under this transform; Start throws if any
 * is missing. Clicking "Button" opens the front screen and then closes this one. Clicking
 * "DialogButton" shows a common-mood dialog with a fixed message, title and OK label. Clicks
 * arrive through UIEventListener handlers wired in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : BaseUI
{
    private Button button;

    private Image image;

    private Button dialogPopup;

    void Start()
    {
        button = transform.Find("Button").GetComponent<Button>();
        image = transform.Find("Image").GetComponent<Image>();
        dialogPopup = transform.Find("DialogButton").GetComponent<Button>();
        UIEventListener.Get(button.gameObject).onClick = OnButtonClick;
        // The image shares the button handler, but that handler acts only when the clicked object
        // is the button itself, so image clicks do nothing.
        UIEventListener.Get(image.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(dialogPopup.gameObject).onClick = OnDialogPopupClick;
    }

    private void OnButtonClick(GameObject go)
    {
        if (go == button.gameObject)
        {
            Debug.Log("Open InGameUI:");
            UIManager.Get(UIScreens.FrontUI).Open(false);
            Close();
        }
    }

    private void OnDialogPopupClick(GameObject go)
    {
        UIManager.Instance.OpenDialog("敬请期待！", "提示", "OK", null, DialogMood.Common, DialogType.other, null);
    }

    public override void Open(bool isClosePreScreen)
    {
        // Ignores isClosePreScreen and always passes false.
        base.Open(false);
    }

    public override void Close()
    {
        base.Close();
    }

    public override void UpdateUI()
    {
    }
}
