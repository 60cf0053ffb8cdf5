/*
 * Holds one node's difficulty probability sets as consecutive time intervals. The index for a
 * running time is found by adding interval lengths to an offset. The offset starts at minus the
 * time needed to run to the end of the last spawned floor chunk. GetEasierProbability returns the
 * interval before the current one, never going below the first.
 */
using UnityEngine;

public class ChunksProbabilitiesByNode
{
	[SerializeField]
	private int node;
	[SerializeField]
	private ChunksProbability[] probabilities;

	public int Node
	{
		get{return node;}
		set{node = value;}
	}

	public ChunksProbability[] Probabilities
	{
		get{return probabilities;}
		set{probabilities = value;}	
	}

	public ChunksProbability GetCurrentProbability(float currentTime)
	{
		var index = Mathf.Clamp(GetCurrentProbabilityIndex(currentTime), 0, probabilities.Length - 1);
		return probabilities[index];
	}

	public ChunksProbability GetEasierProbability(float currentTime)
	{
		return probabilities[GetEasierProbabilityIndex(currentTime)];
	}

	private int GetEasierProbabilityIndex(float currentTime)
	{
		// The offset is -z / max(running speed, start speed). With z 60 and speed 20 the offset
		// starts at -3. Intervals 10 long then end at 7 and 17, so time 8 gives current index 1
		// and easier index 0.
		var timeOffset = -GameLayerController.Instance.floorChunkSpawner.EndPositionLastSpawnChunk.z / Mathf.Max(Actor.Instance.SpeedController.RunningSpeed, Actor.Instance.SpeedController.StartSpeed);
		var length = probabilities.Length;
		for (var i = 0; i < length; i++)
		{
			timeOffset += probabilities[i].TimeInterval.y - probabilities[i].TimeInterval.x;
			if (currentTime <= timeOffset)
			{
				return Mathf.Clamp(i - 1, 0, length - 1);
			}
		}
		// Past every interval, the easier choice is the one before last, never below 0.
		return Mathf.Clamp(length - 2, 0, length - 1);
	}

	private int GetCurrentProbabilityIndex(float currentTime)
	{
		var timeOffset = -GameLayerController.Instance.floorChunkSpawner.EndPositionLastSpawnChunk.z / Mathf.Max(Actor.Instance.SpeedController.RunningSpeed, Actor.Instance.SpeedController.StartSpeed);
		for (var i = 0; i < probabilities.Length; i++)
		{
			timeOffset += probabilities[i].TimeInterval.y - probabilities[i].TimeInterval.x;
			if (currentTime <= timeOffset)
			{
				return i;
			}
		}
		return probabilities.Length - 1;
	}
}
