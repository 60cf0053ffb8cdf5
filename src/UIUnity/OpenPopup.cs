/*
 * Subscribes Open to the click of a tk2d UI item on the same object while enabled and unsubscribes
 * on disable, and does nothing when no such item is present.
 */
using UnityEngine;

public class OpenPopup : MonoBehaviour
{
    public UIPopupIDEnum popupID;

    void OnEnable()
    {
        var item = this.GetComponent<tk2dUIItem>();
        if (item != null)
        {
            item.OnClick += this.Open;
        }
    }

    void OnDisable()
    {
        var item = this.GetComponent<tk2dUIItem>();
        if (item != null)
        {
            item.OnClick -= this.Open;
        }
    }

    void Open()
    {
    }
}
