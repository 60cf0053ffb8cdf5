using UnityEngine;

// holds the last picture the screenshot camera captured, for the share popup
public static class proCore
{
    public static Texture2D lastScreenShotTexture;
}
