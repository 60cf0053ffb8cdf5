/*
 * Abstract base for a component that hands out chunk asset links of one configured type;
 * subclasses implement GetChunk and may override TotalChunks, which defaults to 0, and ChunkScale,
 * which defaults to 1.
 */
using UnityEngine;

public abstract class ChunksBlock : MonoBehaviour
{
	[SerializeField]
	protected string chunkType;
	[SerializeField]
	private bool canBeShowedInDebug = true;

	public bool CanBeShowedInDebug {get{ return canBeShowedInDebug;}}
	public string ChunkType
	{
		get { return chunkType; }
	}

	public virtual int TotalChunks { get { return 0; } }

	public abstract AssetLink GetChunk();		

	public virtual float ChunkScale(Chunk chunk) { return (1.0f); }
}
