/*
 * Shows a looping progress bar and a touch blocker while something is busy, fading them in and out
 * with a colour tween.
 */
using UnityEngine;

public class ActivityViewControl : SingletonMonoBehaviour<ActivityViewControl>
{
	[SerializeField] MeshProgressBar view;
	[SerializeField] BoxCollider touchBlocker;
	public TweenColor viewTween;
	public float speed;
	[Button]public string showBtn="Show";
	[Button]public string hideBtn="Hide";

	float elapsedTime;

	/// <summary>
	/// The component starts disabled so Update runs only between Show and the end of the hide
	/// tween.
	/// </summary>
	void Start()
	{
		elapsedTime = 0;
		enabled = false;
		view.IsInverted = true;
		view.SetProgress(0);
		view.gameObject.SetActive(false);
		touchBlocker.enabled = false;
	}

	void Update()
	{
		// With speed 2 the bar goes from 0 to 1 in half a second, then its inversion flips and the
		// progress restarts from 0.
		elapsedTime += Time.deltaTime * speed;
		if(elapsedTime > 1)
		{
			view.IsInverted = !view.IsInverted;
			elapsedTime = 0;
		}
		Sample(elapsedTime);
	}

	void Sample(float value)
	{
		view.SetProgress(value);
	}

	void HideDone(ITweener tw)
	{
		// Unhooks itself so later tweens on viewTween don't rerun this.
		tw.RemoveOnFinishedDelegate(HideDone);
		enabled = false;
		view.gameObject.SetActive(false);
		touchBlocker.enabled = false;
	}

	public void Show()
	{
		if(!enabled)
		{
			elapsedTime = 0;
			enabled = true;
			view.gameObject.SetActive(true);
			Sample(0);
			touchBlocker.enabled = true;
		}
		viewTween.SetEndState();
	}

	public void Hide()
	{
		viewTween.SetBeginState(0,HideDone);
	}
}
