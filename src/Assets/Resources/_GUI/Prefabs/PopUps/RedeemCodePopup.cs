/*
 * Takes a redeem code, closes, and asks ShopManager to redeem it; the RedeemCodeEvent reply string
 * picks a success or invalid-code dialog.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class RedeemCodePopup : BaseUI {
    [SerializeField]
    private Text inputTitle;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private InputField intputText;
    [SerializeField]
    private GameObject okButton;

    void Start()
    {
        // Plain assignment replaces any other click handlers on these buttons.
        UIEventListener.Get(closeButton).onClick = ClosePopup;
        UIEventListener.Get(okButton).onClick = OkPopup;
    }
    public void ClosePopup(GameObject obj)
    {
        this.CloseAndNoOpenPreWind();
    }
    public void OkPopup(GameObject obj)
    {
        string inputStr = intputText.text.ToString();
        CloseAndNoOpenPreWind();
        Debug.LogError("------intputText------");
        // Removing before adding keeps exactly one subscription even after repeated OK presses.
        ShopManager.RedeemCodeEvent -= CallBackRedeemCode;
        ShopManager.RedeemCodeEvent += CallBackRedeemCode;
        ShopManager.Instance.RedeemItem(inputStr);
   
    }
    public override void UpdateUI()
    {
        intputText.text = string.Empty;
    }
    private void CallBackRedeemCode(string success)
    {
        // One-shot: detaches before showing the result.
        ShopManager.RedeemCodeEvent -= CallBackRedeemCode;
        // Only the exact string "success" counts; any other value, null included, shows the
        // invalid-code dialog.
        if (success == "success")
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.RedeemedSuccessfully", "gui.genericPopup.success", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
        else
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.InvalidCode", "gui.genericPopup.failed", "gui.button.ok", null, DialogMood.Common, DialogType.other, null);
        }
    }
}
