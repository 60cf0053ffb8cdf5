using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
	// a random element, or the default value for an empty list
	public static T RandomObject<T>(this IList<T> list)
	{
		return list.Count > 0 ? list[Random.Range(0, list.Count)] : default(T);
	}
}
