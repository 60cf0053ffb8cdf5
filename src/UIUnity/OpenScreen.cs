/*
 * Listens to the click of a tk2d UI item on the same object while enabled. On a click, when the
 * current screen is the map and this component targets the store, it raises the static
 * OnStoreWillOpenAfterMap event.
 */
using System;
using UnityEngine;

public class OpenScreen : MonoBehaviour
{
	public UIScreenIDEnum screen;
    public float delayBeforOpen;
    public bool needClearScreenHistory;
    public static event Action OnStoreWillOpenAfterMap;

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
        // The check reads UIManager.Instance.CurrentScreen.ID without a null check, so a current
        // screen must exist when the item is clicked.
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI && this.screen == UIScreenIDEnum.Store && OnStoreWillOpenAfterMap != null)
        {
            OnStoreWillOpenAfterMap();
        }
    }
}
