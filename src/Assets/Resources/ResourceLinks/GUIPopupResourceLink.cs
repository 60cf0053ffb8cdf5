/*
 * Holds a serializable link to a popup asset. Whenever the asset is assigned, it copies the
 * popup's ID and hide duration into serialized fields kept on the link.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIPopupResourceLink : AssetLink
{
    public GUIPopup asset
    {
        get
        {
            GameObject popup = base.asset as GameObject;
            return null;
        }
        set
        {
            SetAsset(value);
        }
    }
    
    public UIPopupIDEnum popupID = UIPopupIDEnum.NULL;
    public float hideDuration;
    
    public GUIPopupResourceLink(UnityEngine.Object asset)
        : base(asset)
    {
    }

    /// <summary>
    /// Resets popupID to NULL before the cast, so assigning an object that is not a GUIPopup leaves
    /// no earlier ID behind. hideDuration is only overwritten when the cast succeeds.
    /// </summary>
    protected override void SetAsset(UnityEngine.Object obj)
    {
        base.SetAsset(obj);
        popupID = UIPopupIDEnum.NULL;
        GUIPopup popup = obj as GUIPopup;
        if (popup != null)
        {
            popupID = popup.PopupID;
            hideDuration = popup.HideDuration;
        }
    }
}
