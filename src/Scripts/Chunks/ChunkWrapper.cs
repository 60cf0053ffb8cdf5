/*
 * Wraps an already existing object as an asset link that always reports itself loaded and returns
 * that object as its asset.
 */
using System;
using UnityEngine;

public class ChunkWrapper : AssetLink
{
    private readonly UnityEngine.Object chunk;

    public ChunkWrapper(UnityEngine.Object asset)
    {
        this.chunk = asset;
    }

	/// <summary>
	/// Loaded
	/// </summary>
	public override bool isLoaded
	{
		get { return true; }
	}

    /// <summary>
    /// Asset
    /// </summary>
    public override UnityEngine.Object asset
    {
        get { return this.chunk; }
    }
}
