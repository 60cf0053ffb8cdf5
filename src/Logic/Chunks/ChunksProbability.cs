/*
 * Rolls a difficulty mask using easy, medium, hard and ultra-hard weights.
 */
using UnityEngine;

[System.Serializable]
public class ChunksProbability
{
	[SerializeField]
	private Vector2 timeInterval;
	[Range(0.0f, 100.0f)]
	public float easy;
	[Range(0.0f, 100.0f)]
	public float medium;
	[Range(0.0f, 100.0f)]
	public float hard;
	[Range(0.0f, 100.0f)]
	public float ultraHard;

	/// <summary>
	/// Impotant! Can't be changed without understanding who wag-dog this tail! ;)
	/// </summary>
	private float totalWeight;
	/// <summary>
	/// The total is cached the first time it comes out positive, so later weight edits are not
	/// picked up. While it is zero it is recomputed on every read.
	/// </summary>
	private float TotalWeight
	{
		get
		{
			if (totalWeight < float.Epsilon)
			{
				totalWeight = easy + medium + hard + ultraHard;
			}


			return totalWeight;
		}
	}

	public Vector2 TimeInterval
	{
		get{return timeInterval;}
		set{timeInterval = value;}
	}

	public ChunkCustomMask GetRandomChunkSpawnType()
	{
		// With weights 50, 30, 20 and 0, the total is 100. A roll of 65 passes easy, leaving 15,
		// which is below 30, so the result is Medium. Anything left past hard gives UltraHard.
		var randomWeight = Random.Range(0.0f, TotalWeight);

		if (randomWeight < easy)
		{
			return ChunkCustomMask.Easy;
		}
		else
		{
			randomWeight -= easy;
		}

		if (randomWeight < medium)
		{
			return ChunkCustomMask.Medium;
		}
		else
		{
			randomWeight -= medium;
		}

		if (randomWeight < hard)
		{
			return ChunkCustomMask.Hard;
		}

		return ChunkCustomMask.UltraHard;
	}
}
