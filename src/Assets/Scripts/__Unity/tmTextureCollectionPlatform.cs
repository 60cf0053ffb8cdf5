using System.Collections.Generic;

// A platform's texture collection of the studio TextureManager; the screens wait until none is still loading.
public class tmTextureCollectionPlatform
{
    private static readonly List<tmTextureCollectionPlatform> waitingForLoad = new List<tmTextureCollectionPlatform>();

    public static int CollectionWaitingForLoadCount
    {
        get { return waitingForLoad.Count; }
    }
}
