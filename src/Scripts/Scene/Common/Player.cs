/*
 * Exposes the local player through the User contract. The name comes from the signed-in Parse
 * user, and coins, scores, gems and progress come from Profile.Instance. The avatar is fetched
 * from a Facebook or WeChat photo URL through TextureCache, with bundled fallbacks. Zone star
 * totals are summed from the map's zone controllers and the profile's node stars, then kept in a
 * per-zone cache that only refreshes when asked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;

public class Player : User
{
    private const string DEFAULT_NAME = "You";

    private LLParseUser currentUser;

    private MissionManager cachedMissionManager;
    private Profile cachedProfile;
    private GUIMapLevelsControllerNew cachedMapController;
    private Dictionary<int, int> cachedZoneKeys = new Dictionary<int, int>();

    /// <summary>
    /// Returns the current Parse user from LLParseManager; it is null when nobody is signed in,
    /// which the callers below check.
    /// </summary>
    private LLParseUser CurrentUser
    {
        get
        {
            if (currentUser == null)
            {
                currentUser = LLParseManager.Instance.CurrentUser;
            }

            return LLParseManager.Instance.CurrentUser;
        }
    }

    /// <summary>
    /// Uses "You" when there is no signed-in user or the user's name is null or empty.
    /// </summary>
    public override string Name
    {
        get
        {
            string playerName = DEFAULT_NAME;

            if (CurrentUser != null
                && !String.IsNullOrEmpty(CurrentUser.Name))
            {
                playerName = CurrentUser.Name;
            }

            return playerName;
        }
    }

    public override UserType UserType
    {
        get
        {
            return global::UserType.Player;
        }
    }

    /// <summary>
    /// These counters are read from Profile.Instance on every access; Player caches none of them.
    /// </summary>
    public override int Coins
    {
        get { return Profile.Instance.Coins; }
    }

    public override int TopScore
    {
        get { return Profile.Instance.TopScore; }
    }

    public override int GlobalScore
    {
        get { return Profile.Instance.GlobalScore; }
    }

    public override int Gems
    {
        get { return Profile.Instance.Gems; }
    }

    public override int CurrentNode
    {
        get { return Profile.Instance.CurrentNode; }
    }

    //最大的节点数
    public override int MaxNode{
        get{
            return Profile.Instance.AvailableNode;
        }
    }

    public override int MaxZone
    {
        get { return Profile.Instance.AvailableZone; }
    }

    public override Texture UserIcon
    {
        get { return Social.localUser.image; }
    }

    /// <summary>
    /// Each cached accessor fetches its singleton on first use and again whenever the stored
    /// reference is null.
    /// </summary>
    private MissionManager CachedMissionManager
    {
        get
        {
            if (cachedMissionManager == null)
            {
                cachedMissionManager = MissionManager.Instance;
            }

            return cachedMissionManager;
        }
    }

    private Profile CachedProfile
    {
        get
        {
            if (cachedProfile == null)
            {
                cachedProfile = Profile.Instance;
            }
            return cachedProfile;
        }
    }

    private GUIMapLevelsControllerNew CachedMapController
    {
        get
        {
            if (cachedMapController == null)
            {
                cachedMapController = GUIMapLevelsControllerNew.Instance;
            }
            return cachedMapController;
        }
    }

    private bool IsFacebookUser
    {
        get
        {
            return LLParseManager.Instance.IsCurrentUserLinkedToFacebook();
        }
    }

    /// <summary>
    /// Evicts from TextureCache the same Facebook photo URL that LoadAvatar requests, so the cached
    /// texture is released and not just dereferenced.
    /// </summary>
    public override void UnloadAvatar()
    {
        Avatar = null;
        if (IsFacebookUser && CurrentUser != null)
        {
            TextureCache.UnloadTexture(FacebookManager.ProfilePhotoURLForUser(CurrentUser.username, true));
        }
    }

    /// <summary>
    /// Tries Facebook when FB.IsLoggedIn, then WeChat, then the bundled default. The two download
    /// branches answer from the TextureCache callback, so resultDelegate may run after this method
    /// returns, while the default branch answers at once. A failed download gives
    /// DefaultUserAvatar; no login gives DefaultAvatar.
    /// </summary>
    public override void LoadAvatar(AvatarResultDelegate resultDelegate)
    {
        if (FB.IsLoggedIn && CurrentUser != null)
        {
            TextureCache.LoadTextureAsync(FacebookManager.ProfilePhotoURLForUser(CurrentUser.username, true), 
                TextureDataSource.WWW, TextureFormat.RGB24, false, delegate(Texture2D texture) {
                if(texture == null) {
                    Avatar = DefaultUserAvatar;
                    resultDelegate(Avatar);
                } 
                else 
                {
                    Avatar = texture;
                    resultDelegate(Avatar);
                }
            });
        }
        else if (WeChatManager.IsLoginWeChat && CurrentUser != null)
        {
            TextureCache.LoadTextureAsync(WeChatManager.CurrentWeChatUserIconUrl,
                TextureDataSource.WWW, TextureFormat.RGB24, false, delegate(Texture2D texture) {
                    if(texture == null) {
                        Avatar = DefaultUserAvatar;
                        resultDelegate(Avatar);
                    } 
                    else 
                    {
                        Avatar = texture;
                        resultDelegate(Avatar);
                    }
                });
        }
        else 
        {
            Avatar = DefaultAvatar;
            resultDelegate(Avatar);
        }
    }

    /// <summary>
    /// No separate high-resolution image exists, so this reuses LoadAvatar and UnloadHighResAvatar
    /// has nothing to free.
    /// </summary>
    public override void LoadHighResAvatar(AvatarResultDelegate resultDelegate)
    {
        LoadAvatar(resultDelegate);
    }

    public override void UnloadHighResAvatar()
    {
    }

    /// <summary>
    /// Totals are recomputed only when updateData is true; otherwise the cached value is returned.
    /// Each zone must therefore be refreshed once before plain reads return its stars.
    /// </summary>
    public override int GetZoneStarsCount(int zone, bool updateData = false)
    {
        if (updateData) {
            // Removed first because Dictionary.Add throws on an existing key.
            if (cachedZoneKeys.ContainsKey(zone)) {
                cachedZoneKeys.Remove (zone);
            }

            // An index outside ZoneControllers logs an error and stores nothing, so the lookup
            // below logs again and returns 0.
            if (zone >= 0 && CachedMapController.ZoneControllers.Count > zone) {
                GUIMapZoneController m_zone = CachedMapController.ZoneControllers [zone];
                int starCount = 0;
                // Adds the completed stars of each level entry in the zone; entries with 3, 2 and
                // 0 stars cache 5.
                for (int i = 0; i < m_zone.ZoneEntries.Count; i++) {
                    starCount += CachedProfile.MapData.GetNodeCompletedStarsForNode (m_zone.ZoneEntries [i].LevelNumber, 
                        CachedProfile.MapData.NodeStars);
                }
                cachedZoneKeys.Add (zone, starCount);
            } else {
                CustomDebug.LogError ("---------Player::GetZoneStarsCont:数据异常:" + zone);
            }
        }

        // A missing entry returns 0, the same value a zone with no stars would give.
        if (cachedZoneKeys.ContainsKey (zone)) {
            return cachedZoneKeys [zone];
        }
        CustomDebug.LogError ("---------Player::GetZoneStarsCont:没有对应的key:" + zone);
        return 0;
    }
}
