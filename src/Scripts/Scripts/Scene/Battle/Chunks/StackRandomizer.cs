using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random index that repeats none of the last memoryCount indexes.
/// </summary>
public class StackRandomizer
{
	private int count;
	private int memoryCount;
	private List<int> lastIndexes = new List<int>();
	private List<int> candidates = new List<int>();

	public StackRandomizer(int count, int memoryCount)
	{
		this.count = count;
		this.memoryCount = Mathf.Min(memoryCount, count - 1);
	}

	public int GetRandomIndex()
	{
		candidates.Clear();
		for (int i = 0; i < count; i++)
		{
			if (!lastIndexes.Contains(i))
			{
				candidates.Add(i);
			}
		}
		int index = candidates[Random.Range(0, candidates.Count)];
		lastIndexes.Add(index);
		if (lastIndexes.Count > memoryCount)
		{
			lastIndexes.RemoveAt(0);
		}
		return index;
	}
}
