using UnityEngine;

// a friend on the leaderboard: a Parse user known through Facebook, with the avatar of the Facebook profile
public class LeaderboardUser : GCFriendUser
{
    public LeaderboardUser(LLParseUser parseUser) : base(parseUser)
    {
    }

    public override UserType UserType
    {
        get { return UserType.Friend; }
    }

    public override void LoadAvatar(AvatarResultDelegate resultDelegate)
    {
        TextureCache.LoadTextureAsync(FacebookManager.ProfilePhotoURLForUser(ParseUser.username, true), TextureDataSource.WWW, TextureFormat.RGB24, false,
            (Texture2D texture) =>
            {
                Avatar = texture != null ? texture : DefaultUserAvatar;
                resultDelegate(Avatar);
            });
    }
}
