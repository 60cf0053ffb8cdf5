/*
 * Holds a serializable link to a screen asset. Assigning the asset through SetAsset copies the
 * screen's ID and its show and hide durations into serialized fields on the link.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIScreenResourceLink : AssetLink
{
    public GUIScreen asset
    {
        get
        {
            GameObject screen = base.asset as GameObject;
            return null;
        }
        set
        {
            SetAsset(value);
        }
    }

    public UIScreenIDEnum screenID = UIScreenIDEnum.NULL;
    public float showDuration;
    public float hideDuration;

    public GUIScreenResourceLink(UnityEngine.Object asset)
        : base(asset)
    {
    }

    /// <summary>
    /// screenID falls back to NULL for any object that is not a GUIScreen. The two durations are
    /// changed only when the cast succeeds, so otherwise they keep their previous values.
    /// </summary>
    protected override void SetAsset(UnityEngine.Object obj)
    {
        base.SetAsset(obj);
        screenID = UIScreenIDEnum.NULL;
        GUIScreen screen = obj as GUIScreen;
        if (screen != null)
        {
            screenID = screen.ScreenID;
            showDuration = screen.ShowDuration;
            hideDuration = screen.HideDuration;
        }
    }
}
