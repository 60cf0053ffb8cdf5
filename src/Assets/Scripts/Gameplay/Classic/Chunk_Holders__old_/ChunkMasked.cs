/*
 * A chunk that carries serialized start and end flag masks, the start defaulting to all flags and
 * the end to none, exposed read-only.
 */
using System;
using UnityEngine;

public class ChunkMasked : Chunk
{
	#region Serializable fields
	[SerializeField, EnumFlags]
	private Flags startMask = Flags.AllFlags;
	
	[SerializeField, EnumFlags]
	private Flags endMask;
	#endregion
	
	#region Properties
	public Flags StartMask
	{
		get { return startMask; }
	}
	
	public Flags EndMask
	{
		get { return endMask; }
	}
	#endregion
}
