/// <summary>
/// Immutable record of a chosen chunk link, the mask it was spawned for and a description. The
/// this() call lets the struct constructor assign its auto-properties.
/// </summary>
public struct ChunkSpawnInfo
{
	public ChunkSpawnInfo( ChunkResourceLink chunkLinkParam, ChunkCustomMask spawnMaskParam, string descriptionParam ) : this()
	{
		ChunkLink = chunkLinkParam;
		SpawnMask = spawnMaskParam;
		Description = descriptionParam;
	}

	public ChunkResourceLink ChunkLink { get; private set; }
	public ChunkCustomMask SpawnMask { get; private set; }
	public string Description { get; private set; }
}
