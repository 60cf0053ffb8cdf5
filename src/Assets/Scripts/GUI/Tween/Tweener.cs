using UnityEngine;

// Plays while enabled, towards the end state (forward) or the begin state; a Once tween stops itself at the end.
public abstract class Tweener : MonoBehaviour, ITweener
{
	public Style style = Style.Once;
	public float duration = 1f;

	private float factor;
	private float direction = 1f;
	private float delay;
	private float elapsed;
	private TweenCallback onFinished;
	private TweenCallback timedCallback;
	private float timedCallbackTime;

	public float Delay
	{
		get { return delay; }
		set { delay = value; }
	}

	public bool IsRun
	{
		get { return enabled; }
	}

	public bool IsBeginStateSet
	{
		get { return factor <= 0f; }
	}

	public static T InitGO<T>(GameObject go, float duration) where T : Tweener
	{
		T tweener = go.GetComponent<T>();
		if (tweener == null)
		{
			tweener = go.AddComponent<T>();
		}
		tweener.duration = duration;
		tweener.style = Style.Once;
		tweener.factor = 0f;
		tweener.delay = 0f;
		tweener.enabled = false;
		return tweener;
	}

	public void SetBeginState(float delay = 0f, TweenCallback del = null)
	{
		onFinished = del;
		Run(-1f, delay);
	}

	public void SetEndState(float delay = 0f, TweenCallback del = null)
	{
		onFinished = del;
		Run(1f, delay);
	}

	public void SetBeginStateImmediately()
	{
		SetImmediately(0f);
	}

	public void SetEndStateImmediately()
	{
		SetImmediately(1f);
	}

	public void Play(bool forward)
	{
		Run(forward ? 1f : -1f, delay);
	}

	public void ResetTween()
	{
		SetImmediately(0f);
	}

	public void SetOnFinishedDelegate(TweenCallback del)
	{
		onFinished = del;
	}

	public void AddOnFinishedDelegate(TweenCallback del)
	{
		onFinished += del;
	}

	public void RemoveOnFinishedDelegate(TweenCallback del)
	{
		onFinished -= del;
	}

	public void SetTimedCallback(float time, TweenCallback del)
	{
		timedCallbackTime = elapsed + time;
		timedCallback = del;
	}

	private void Run(float dir, float startDelay)
	{
		direction = dir;
		delay = startDelay;
		timedCallbackTime -= elapsed;
		elapsed = 0f;
		enabled = true;
	}

	private void SetImmediately(float value)
	{
		factor = value;
		Sample(value);
		enabled = false;
	}

	protected virtual void Update()
	{
		float dt = Time.deltaTime;
		elapsed += dt;
		if (timedCallback != null && elapsed >= timedCallbackTime)
		{
			TweenCallback callback = timedCallback;
			timedCallback = null;
			callback(this);
		}
		if (elapsed < delay || !enabled)
		{
			return;
		}
		dt = Mathf.Min(dt, elapsed - delay);
		factor += direction * (duration > 0f ? dt / duration : 1f);
		bool finished = false;
		if (style == Style.Once)
		{
			finished = factor >= 1f || factor <= 0f;
			factor = Mathf.Clamp01(factor);
		}
		else if (style == Style.Loop)
		{
			factor = Mathf.Repeat(factor, 1f);
		}
		else if (factor > 1f || factor < 0f)
		{
			factor = factor > 1f ? 2f - factor : -factor;
			direction = -direction;
		}
		Sample(factor);
		if (finished)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished(this);
			}
		}
	}

	protected abstract void Sample(float factor);
}
