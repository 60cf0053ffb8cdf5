using System.Collections.Generic;

public class AssetQueue
{
    private readonly Queue<AssetLink> links = new Queue<AssetLink>();

    public bool IsChunkPool { get; set; }

    public bool IsEmpty
    {
        get { return links.Count == 0; }
    }

    public bool IsReady
    {
        get { return links.Count > 0 && (IsChunkPool || links.Peek().isLoaded); }
    }

    public void Enqueue(AssetLink link)
    {
        links.Enqueue(link);
    }

    public AssetLink Dequeue()
    {
        return links.Count > 0 ? links.Dequeue() : null;
    }

    public void Clear()
    {
        links.Clear();
        IsChunkPool = false;
    }
}
