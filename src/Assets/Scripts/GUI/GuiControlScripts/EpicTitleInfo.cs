/*
 * Groups an epic title's show animation, icon and highlight sprites, their asset links, root
 * object and highlight splash for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class EpicTitleInfo
{
    public Animation showAnimation;
    public tk2dSpriteFromTexture icon;
    public tk2dSpriteFromTexture iconHighlight;
    [ResourceLink] public AssetLink iconLink;
    [ResourceLink] public AssetLink iconHighlightLink;
    public GameObject root;
    public EpicTitleHighlightSplash epicTitleSplash;
}
