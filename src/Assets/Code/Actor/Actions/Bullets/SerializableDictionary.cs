using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dictionary that the inspector fills as a list of key-value pairs.
/// </summary>
[Serializable]
public class SerializableDictionary<TPair, TKey, TValue> where TPair : SerializablePairBase<TKey, TValue>
{
	[SerializeField]
	private List<TPair> pairs = new List<TPair>();

	private Dictionary<TKey, TValue> dictionary;

	public bool TryGetValue(TKey key, out TValue value)
	{
		if (dictionary == null)
		{
			dictionary = new Dictionary<TKey, TValue>();
			foreach (TPair pair in pairs)
			{
				dictionary[pair.PairKey] = pair.PairValue;
			}
		}
		return dictionary.TryGetValue(key, out value);
	}
}
