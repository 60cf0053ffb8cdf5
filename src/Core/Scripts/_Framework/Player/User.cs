/*
 * Defines Bot, a User whose profile values come from serialized inspector fields instead of a live
 * account. Name is a localisation key resolved on each read, and TopScore may be overridden by a
 * remote value keyed by that same name. Zone star counts come from the serialized ZoneKeysInfo
 * array. The low-res avatar is the assigned texture, cached on first load; the high-res one is
 * loaded asynchronously from streaming assets and released explicitly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Bot : User
{
    private const string TEXTURES_FOLDER_PATH = "Textures";

    [SerializeField]
    private string name;

    [SerializeField]
    [ResourceLink(typeof(UnityEngine.Object))]
    private AssetLink avatarTextureLink;
    [SerializeField]
    [ResourceLink(typeof(UnityEngine.Object))]
    private AssetLink avatarHighResTextureLink;

    [SerializeField]
    private Texture2D avatarTexture;

    [SerializeField]
    private int coins;
    [SerializeField]
    private int topScore;
    [SerializeField]
    private int globalScore;
    [SerializeField]
    private int gems;
    [SerializeField]
    private int currentNode;
    [SerializeField]
    private int maxNode;
    [SerializeField]
    private int maxZone;

    [SerializeField]
    private int missions;

    [SerializeField]
    ZoneKeysInfo[] zoneKeysInfo;

    Texture avatar;
    Texture highResAvatar;

    public override string Name
    {
        get { return LocalisationManager.Instance.GetTextByKey(name); }
    }

    public override UserType UserType
    {
        get { return UserType.Bot; }
    }

    public override int Coins { get { return coins; } }

    public override int Gems { get { return gems; } }

    public override int CurrentNode { get { return currentNode; } }

    public override int MaxNode { get { return maxNode; } }

    public override int MaxZone { get { return maxZone; } }

    public override Texture UserIcon { get { return avatar; } }

    /// <summary>
    /// Reads the BOTS_SCORE_DATA_KEY resource entry for this bot's name key, using the serialized
    /// topScore as the default value.
    /// </summary>
    public override int TopScore { get { return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.BOTS_SCORE_DATA_KEY, name, topScore); } }

    public override int GlobalScore { get { return globalScore; } }

    public override Texture Avatar
    {
        get { return avatar; }
        protected set { avatar = value; }
    }

    public string NameKey
    {
        get { return name; }
    }

    private Dictionary<int, int> cachedZoneKeys = new Dictionary<int, int>();

    public override void UnloadAvatar() { }

    /// <summary>
    /// Caches avatarTexture into Avatar on the first call; later calls reuse that value.
    /// </summary>
    public override void LoadAvatar(AvatarResultDelegate resultDelegate)
    {
        if (Avatar != null)
        {
            resultDelegate(Avatar);
        }
        else
        {
            Avatar = avatarTexture;
            resultDelegate(Avatar);
        }
    }

    public override void LoadHighResAvatar(AvatarResultDelegate resultDelegate)
    {
        // highResAvatar is set only inside the callback, so UnloadHighResAvatar releases nothing
        // until the load has finished.
        TextureCache.LoadTextureAsync(TextureCache.PlatformPath(avatarHighResTextureLink.StreamingAssetPath), TextureDataSource.StreamingAssets, TextureFormat.RGB24, false,
        (Texture2D texture) =>
        {
            highResAvatar = texture;
            resultDelegate(highResAvatar);
        });
    }

    public override void UnloadHighResAvatar()
    {
        if (highResAvatar != null)
        {
            TextureCache.UnloadTexture(TextureCache.PlatformPath(avatarHighResTextureLink.StreamingAssetPath));
            highResAvatar = null;
        }
    }

    [Serializable]
    private struct ZoneKeysInfo
    {
        public int ZoneId;
        public int KeysAmount;
    }

    public override int GetZoneStarsCount(int zone, bool updateData = false)
    {
        // The dictionary is built lazily on the first call. An empty zoneKeysInfo leaves it empty,
        // so the build is retried on each call, and a repeated ZoneId makes Dictionary.Add throw.
        if (cachedZoneKeys.Count == 0)
        {
            for (int i = 0; i < zoneKeysInfo.Length; i++)
            {
                cachedZoneKeys.Add(zoneKeysInfo[i].ZoneId, zoneKeysInfo[i].KeysAmount);
            }
        }

        // updateData is ignored here; an unknown zone logs an error and counts as 0 stars.
        if (cachedZoneKeys.ContainsKey(zone))
            return cachedZoneKeys[zone];

        CustomDebug.LogError("---------Player::GetZoneStarsCont:没有对应的key:" + zone);

        return 0;
    }
}
