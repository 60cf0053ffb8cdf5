/*
 * Asset link that adds nothing beyond reporting Chunk as its asset type.
 */
using UnityEngine;

[System.Serializable]
public class ChunkLink : AssetLink
{
    public ChunkLink (Object asset) : base (asset)
    {
    }


    /// <summary>
    /// Chunk type
    /// </summary>
    public override System.Type type
    {
        get { return typeof (Chunk); }
    }
}
