/*
 * Represents a Game Center friend as a User by reading a LLParseUser record. Score, currency and
 * progress properties query parseUser.LastUserPrefs() on every access, so they follow whichever
 * record ParseUser currently holds. Avatars come from the local Social user's friend list, matched
 * by id against the record's ObjectId, with the leaderboard default as fallback. High-resolution
 * photos are fetched through TextureCache from a Facebook profile URL built from the username.
 * Zone star totals are summed from the map's zone entries and cached per zone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class GCFriendUser : User
{
    LLParseUser parseUser;

    public GCFriendUser(LLParseUser parseUserParam) : base()
    {
        parseUser = parseUserParam;
    }

    public override string Name
    {
        get { return parseUser.Name; }
    }

    public override UserType UserType
    {
        get { return UserType.GcFriend; }
    }

    public override int Coins { get { return parseUser.LastUserPrefs().Coins; } }

    public override int TopScore { get { return parseUser.LastUserPrefs().TopScore; } }

    public override int GlobalScore { get { return parseUser.LastUserPrefs().GlobalScore; } }

    public override int Gems { get { return parseUser.LastUserPrefs().Gems; } }

    public override int CurrentNode { get { return parseUser.LastUserPrefs().CurrentNode; } }

    public override int MaxNode { get { return parseUser.LastUserPrefs().MaxNode; } }

    public override int MaxZone { get { return parseUser.LastUserPrefs().MaxZone; } }

    public override Texture UserIcon { get { return parseUser.UserIcon; } }

    /// <summary>
    /// The Profile and map controller singletons are looked up on first use and then reused.
    /// </summary>
    Profile cachedProfile;
    Profile CachedProfile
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

    GUIMapLevelsControllerNew cachedMapController;
    GUIMapLevelsControllerNew CachedMapController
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

    /// <summary>
    /// Maps zone index to star total and is filled by GetZoneStarsCount; entries stay until a call
    /// passes updateData, and replacing ParseUser does not clear them.
    /// </summary>
    private Dictionary<int, int> cachedZoneKeys = new Dictionary<int, int>();

    public GunID Outfit { get { return parseUser.LastUserPrefs().PrefOutfit; } }

    public LLParseUser ParseUser
    {
        get
        {
            return parseUser;
        }
        set
        {
            // Assignment is skipped when the new record Equals the current one, which leaves the
            // existing reference in place.
            if (!parseUser.Equals(value))
            {
                parseUser = value;
            }
        }
    }

    private bool IsFacebookUser
    {
        get
        {
            // True when the record has no GCObjectID or its username differs from it; a username
            // equal to GCObjectID yields false.
            return parseUser.GCObjectID == null || !parseUser.username.Equals(parseUser.GCObjectID);
        }
    }

    private void Load(AvatarResultDelegate resultDelegate)
    {
        if (Social.localUser.authenticated)
        {
            foreach (UnityEngine.SocialPlatforms.IUserProfile singleUser in Social.localUser.friends)
            {
                // Every friend whose id equals ObjectId and has an image triggers the delegate.
                // The default is sent only if Avatar is still null after the scan.
                if (singleUser.id.Equals(ParseUser.ObjectId) && singleUser != null && singleUser.image != null)
                {
                    Avatar = singleUser.image;
                    resultDelegate(Avatar);
                }
            }

            if (Avatar == null)
            {
                resultDelegate(LeaderboardManager.Instance.DefaultAvatar);
            }
        }
        else
        {
            resultDelegate(LeaderboardManager.Instance.DefaultAvatar);
        }
    }

    public override void UnloadAvatar()
    {
        Avatar = null;

        // The cached Facebook photo texture is released only when IsFacebookUser holds; Avatar is
        // cleared in either case.
        if (IsFacebookUser)
        {
            TextureCache.UnloadTexture(FacebookManager.ProfilePhotoURLForUser(parseUser.username, true));
        }
    }

    public Texture GeTFriendIcon()
    {
        Texture temp = null;
        // Scans the whole friend list, so with several matches the last image wins; returns null
        // when no matching friend has an image.
        foreach (UnityEngine.SocialPlatforms.IUserProfile singleUser in Social.localUser.friends)
        {
            Debug.LogError("------------friends-----------" + singleUser.userName);
            if (singleUser.id.Equals(ParseUser.ObjectId) && singleUser != null && singleUser.image != null)
            {
                temp = singleUser.image;
            }
        }
        return temp;
    }

    public override void LoadAvatar(AvatarResultDelegate resultDelegate)
    {
        // The fallback does not set Avatar, so a later call scans the friend list again.
        if (GeTFriendIcon() != null)
        {
            Avatar = GeTFriendIcon();
            resultDelegate(Avatar);
        }
        else
        {
            resultDelegate(LeaderboardManager.Instance.DefaultAvatar);
        }
    }

    public override void LoadHighResAvatar(AvatarResultDelegate resultDelegate)
    {
        // Runs asynchronously: resultDelegate is called from TextureCache's callback, and a null
        // texture is replaced by DefaultUserAvatar.
        TextureCache.LoadTextureAsync
        (
            FacebookManager.ProfilePhotoURLForUser(parseUser.username, true),
            TextureDataSource.WWW,
            TextureFormat.RGB24,
            false,
            (Texture2D texture) => { resultDelegate(texture ? texture : DefaultUserAvatar); }
        );
    }

    public override void UnloadHighResAvatar()
    {
        TextureCache.UnloadTexture(FacebookManager.ProfilePhotoURLForUser(parseUser.username, true));
    }

    public override int GetZoneStarsCount(int zone, bool updateData = false)
    {
        // Recomputes when forced or when the zone is not cached yet. Example: a zone whose three
        // entries report 3, 2 and 0 stars from the friend's PrefZoneKeys caches 5 and returns 5
        // until updateData is true.
        if (updateData || !cachedZoneKeys.ContainsKey(zone))
        {
            if (cachedZoneKeys.ContainsKey(zone))
                cachedZoneKeys.Remove(zone);

            // ZoneControllers is indexed by zone directly, so zone must be a valid index into it.
            GUIMapZoneController zoneController = CachedMapController.ZoneControllers[zone];
            int count = 0;
            Dictionary<int, int> keys = parseUser.LastUserPrefs().PrefZoneKeys;
            for (int i = 0; i < zoneController.ZoneEntries.Count; i++)
            {
                count += CachedProfile.MapData.GetNodeCompletedStarsForNode(zoneController.ZoneEntries[i].LevelNumber, keys);
            }
            cachedZoneKeys.Add(zone, count);
        }
        return cachedZoneKeys[zone];
    }
}
