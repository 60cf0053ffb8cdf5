using UnityEngine;

public static class Utils
{
	public static T FindObject<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	// instance of the prefab under the parent
	public static GameObject GetIns(Object prefab, Transform parent)
	{
		GameObject instance = Object.Instantiate(prefab) as GameObject;
		instance.transform.SetParent(parent, false);
		return instance;
	}

	// puts the object with all its children on the layer of layerSource
	public static void SetLayer(GameObject target, GameObject layerSource)
	{
		foreach (Transform child in target.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.layer = layerSource.layer;
		}
	}

	public static void SetActive(GameObject target, bool isActive)
	{
		if (target.activeSelf != isActive)
		{
			target.SetActive(isActive);
		}
	}

	public static TweenScale CreateTweenScale(GameObject target, Vector3 from, Vector3 to, float duration, float delay)
	{
		TweenScale tween = target.AddComponent<TweenScale>();
		tween.duration = duration;
		tween.beginScale = from;
		tween.endScale = to;
		tween.Delay = delay;
		tween.Play(true);
		return tween;
	}
}
