/*
 * Defines what every kind of user must supply: name, type, counters, progress, icon, avatar
 * loading and zone stars. It also holds two shared fallback avatar textures, each loaded from
 * Resources on first access and kept in a static field for all users.
 */
using System;
using UnityEngine;

public abstract class User
{
    public abstract string Name { get; }
    public abstract UserType UserType { get; }

    public abstract int Coins { get; }
    public abstract int TopScore { get; }
    public abstract int GlobalScore { get; }
    public abstract int Gems { get; }
    public abstract int CurrentNode { get; }
    public abstract int MaxNode { get;}
    public abstract int MaxZone { get;}

    public abstract Texture UserIcon { get; }

    /// <summary>
    /// Only subclasses can assign Avatar; Player sets it in LoadAvatar and clears it in
    /// UnloadAvatar.
    /// </summary>
    public virtual Texture Avatar { get; protected set;}

    public abstract void LoadAvatar(AvatarResultDelegate resultDelegate);
    public abstract void LoadHighResAvatar(AvatarResultDelegate resultDelegate);

    public abstract void UnloadHighResAvatar();

    public abstract void UnloadAvatar();

    public abstract int GetZoneStarsCount(int zone, bool updateData = false);

    public static string DEFAULT_AVATAR_PATH
    {
        get { return "Textures/DefaultAvatar/icon"; }
    }
    private static Texture2D defaultAvatar = null;

    private static Texture2D defaultUserAvatar = null;

    public static Texture2D DefaultAvatar
    {
        get
        {
            if(defaultAvatar == null)
            {
                // Instantiate makes a copy of the loaded resource, and that copy is returned on
                // every later call.
                defaultAvatar = UnityEngine.Object.Instantiate( Resources.Load(DEFAULT_AVATAR_PATH, typeof(Texture2D))) as Texture2D;
            }
            return defaultAvatar;
        }
    }

    public static Texture2D DefaultUserAvatar
    {
        get
        {
            if (defaultUserAvatar == null)
            {
                // The path depends on tk2dSystem.IsRetina: retina picks user_avatar, otherwise the
                // 2x folder is used.
                string pathUserAvatar = tk2dSystem.IsRetina ? "Textures/DefaultAvatar/user_avatar" : "Textures/DefaultAvatar/2x/user_avatar";
                defaultUserAvatar = UnityEngine.Object.Instantiate(Resources.Load(pathUserAvatar, typeof(Texture2D))) as Texture2D;
            }
            return defaultUserAvatar;
        }
    }
}
