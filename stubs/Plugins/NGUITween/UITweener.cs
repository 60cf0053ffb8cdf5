// Stand-in for the NGUI-style tween base of the game's uGUI port (UITweener, after Tasharen's NGUI) and EventDelegate's
// Callback. While enabled, a tween moves its factor from 0 (`from`) to 1 (`to`) over `duration` seconds of unscaled
// time, after `delay`, and applies it in OnUpdate. Once: stops at the end, disables itself and calls every callback
// given to AddOnFinished (SetOnFinished replaces them); Loop: starts over; PingPong: turns back at each end.
// PlayForward/PlayReverse set the way and enable it; ResetToBeginning puts it back at the start of that way.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;

	readonly List<EventDelegate.Callback> onFinished = new List<EventDelegate.Callback>();
	float factor;
	int direction = 1;
	bool started;
	float delayLeft;

	protected abstract void OnUpdate(float factor);

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Add(callback);
	}

	public void SetOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Clear();
		onFinished.Add(callback);
	}

	public void RemoveAllOnFinished()
	{
		onFinished.Clear();
	}

	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		if (!enabled)
		{
			started = false;
			enabled = true;
		}
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		started = false;
		OnUpdate(factor);
	}

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (!started)
		{
			started = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f)
		{
			delayLeft -= dt;
			return;
		}

		factor += duration > 0f ? direction * dt / duration : direction;
		if (style == Style.Once || duration <= 0f)
		{
			if (direction > 0 ? factor >= 1f : factor <= 0f)
			{
				factor = Mathf.Clamp01(factor);
				OnUpdate(factor);
				enabled = false;
				foreach (EventDelegate.Callback callback in onFinished.ToArray())
				{
					callback();
				}
				return;
			}
		}
		else if (style == Style.Loop)
		{
			factor -= Mathf.Floor(factor);
		}
		else if (factor > 1f || factor < 0f)
		{
			factor = factor > 1f ? 2f - factor : -factor;
			direction = -direction;
		}
		OnUpdate(factor);
	}
}
