/*
 * Shows a tutorial finger hint that loops its scale, color and position tweens along a swipe path.
 * Initialize gives all three tweens one duration, Show sets the path and starts looping, and Hide
 * switches the tweens to play once and deactivates the color tween's object, with IsSwiping
 * tracking which of these ran last.
 */
using UnityEngine;

public class FingerSwipeControl : MonoBehaviour
{
	[SerializeField]
	private UITweenScale fingerTweenScale;

	[SerializeField]
	private UITweenColor fingerTweenColor;

	[SerializeField]
	private UITweenPosition fingerTweenPosition;

	public bool IsSwiping { get; private set; }

	public void Show(Vector3 from, Vector3 to)
	{
		IsSwiping = true;
		base.gameObject.SetActive(true);
		// The path is set before the tweens are enabled in ShowFinger.
		fingerTweenPosition.from = from;
		fingerTweenPosition.to = to;
		ShowFinger();
	}

	public void Hide()
	{
		IsSwiping = false;
		HideImmediately();
	}

	public void Initialize(float tweensDuration)
	{
		fingerTweenScale.duration = tweensDuration;
		fingerTweenColor.duration = tweensDuration;
		fingerTweenPosition.duration = tweensDuration;
	}

	private void HideImmediately()
	{
		HideFinger();
	}

	private void ShowFinger()
	{
		fingerTweenScale.enabled = true;
		fingerTweenColor.enabled = true;
		fingerTweenPosition.enabled = true;
		fingerTweenScale.style = UITweener.Style.Loop;
		fingerTweenColor.style = UITweener.Style.Loop;
		fingerTweenPosition.style = UITweener.Style.Loop;
	}

	private void HideFinger()
	{
		// Switching to Once lets the tweens finish their current pass rather than loop again.
		fingerTweenScale.style = UITweener.Style.Once;
		fingerTweenColor.style = UITweener.Style.Once;
		fingerTweenPosition.style = UITweener.Style.Once;
		fingerTweenColor.gameObject.SetActive(false);
	}
}
