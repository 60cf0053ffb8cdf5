using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Textures by path: a StreamingAssets file found on disk gives a texture; WWW (remote) pictures answer with none, as
// there is no network here.
public static class TextureCache
{
    private static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
    // Textures are read from disk before LoadTextureAsync returns, so no download is ever left pending.
    public static bool HasIncompleteDownloads
    {
        get { return false; }
    }

    public static string PlatformPath(string path)
    {
        int slash = path.LastIndexOf('/');
        string folder = slash >= 0 ? path.Substring(0, slash + 1) : string.Empty;
        return Application.streamingAssetsPath + "/" + folder + tk2dSystem.CurrentPlatform + "/" + path.Substring(slash + 1);
    }

    // WWW sources are remote pictures: no network here, so they answer with no texture.
    public static void LoadTextureAsync(string path, TextureDataSource source, TextureFormat format, bool mipmap, Action<Texture2D> onLoaded)
    {
        Texture2D texture;
        if (!textures.TryGetValue(path, out texture) && source == TextureDataSource.StreamingAssets && File.Exists(path))
        {
            // Pictures are not decoded: nothing is rendered here.
            texture = new Texture2D(2, 2, format, mipmap);
            texture.name = Path.GetFileNameWithoutExtension(path);
            textures[path] = texture;
        }
        onLoaded(texture);
    }

    public static void UnloadTexture(string path)
    {
        Texture2D texture;
        if (path != null && textures.TryGetValue(path, out texture))
        {
            textures.Remove(path);
            UnityEngine.Object.Destroy(texture);
        }
    }
}
