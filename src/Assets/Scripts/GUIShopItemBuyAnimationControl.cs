using System;
using System.Collections;
using UnityEngine;

public class GUIShopItemBuyAnimationControl : SingletonMonoBehaviour<GUIShopItemBuyAnimationControl>
{
	/// <summary>
	/// Flies the item (or a copy of it) to the target along the speed curve, then hides it and calls onFinished
	/// </summary>
	public void Play(GameObject item, Transform target, AnimationCurve speedCurve, float duration, Action onFinished, float delay, bool flyCopy)
	{
		GameObject flying = flyCopy ? Instantiate(item, item.transform.parent) : item;
		flying.transform.position = item.transform.position;
		StartCoroutine(Fly(flying, flyCopy, target, speedCurve, duration, onFinished, delay));
	}

	private IEnumerator Fly(GameObject flying, bool isCopy, Transform target, AnimationCurve speedCurve, float duration, Action onFinished, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		Vector3 start = flying.transform.position;
		for (float time = 0f; time < duration; time += Time.deltaTime)
		{
			flying.transform.position = Vector3.LerpUnclamped(start, target.position, speedCurve.Evaluate(time / duration));
			yield return null;
		}
		flying.transform.position = target.position;

		if (isCopy)
		{
			Destroy(flying);
		}
		else
		{
			flying.SetActive(false);
		}

		if (onFinished != null)
		{
			onFinished();
		}
	}
}
