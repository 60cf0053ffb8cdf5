using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtension
{
	public static T GetComponentOnlyInParent<T>(this GameObject gameObject) where T : Component
	{
		Transform parent = gameObject.transform.parent;
		return (parent != null) ? parent.GetComponentInParent<T>() : null;
	}

	public static T FindComponentInChildren<T>(this GameObject gameObject) where T : Component
	{
		return gameObject.GetComponentInChildren<T>(true);
	}

	public static void FindComponentsInChildren<T>(this GameObject gameObject, ref List<T> result)
	{
		gameObject.GetComponentsInChildren(true, result);
	}
}
