/*
 * Draws a horizontal bar whose width follows a 0..1 Progress value, optionally reshaped by an
 * animation curve. Below minXDimension the bar keeps its minimum width and fades in by alpha
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreGameProgressBarUI : MonoBehaviour
{
	[SerializeField]
	private Image progressBar;
	[SerializeField]
	private Vector2 barDimensions;
	[SerializeField]
	private int minXDimension;
	[SerializeField]
	private AnimationCurve curve;
	[SerializeField]
	private bool isAnimatingFromCurve = true;

	private float progress;
	private bool isShown;
	private Color tempColor;
	private float fadeAt;

	private bool IsShown
	{
		get
		{
			return isShown;
		}
		set
		{
			if (isShown != value)
			{
				isShown = value;
				if (isShown)
				{
					// Awake starts the bar inactive; it is activated here the first time it
					// becomes visible.
					progressBar.gameObject.SetActive(value);
				}
			}
		}
	}

	public float Progress
	{
		get
		{
			return progress;
		}
		set
		{
			// The input is clamped to 0..1 before the curve is applied; the curve's output is
			// stored as it is.
			if (value < 0)
			{
				progress = 0;
			}
			else
			if (value > 1)
			{
				progress = 1;
			}
			else
			{
				progress = value;
			}
			if (isAnimatingFromCurve)
			{
				progress = curve.Evaluate(progress);
			}
			UpdateProgress();
		}
	}

	private void Awake()
	{
		if (tk2dSystem.IsRetina)
		{
			// Both sizes are doubled together, so fadeAt keeps the same ratio.
			barDimensions *= 2;
			minXDimension  *= 2;
		}

		// Example: a width of 400 and a minimum of 40 give fadeAt 0.1.
		fadeAt = minXDimension / barDimensions.x;
		progressBar.gameObject.SetActive(false);
	}

	private void UpdateProgress()
	{
		float xDimension = barDimensions.x * Progress;
		// With those values, progress 0.05 gives 20, which is below 40, so the width stays 40 and
		// alpha is 0.5. Progress 0.5 gives width 200 at full alpha.
		IsShown = xDimension > minXDimension;
		progressBar.rectTransform.sizeDelta = new Vector2(IsShown ? xDimension : minXDimension, barDimensions.y);

		UpdateAlpha();
	}

	private void UpdateAlpha()
	{
		tempColor = progressBar.color;
		if (Progress > fadeAt)
		{
			tempColor.a = 1f;
		}
		else
		if (Progress <= fadeAt && Progress >= 0)
		{
			tempColor.a = Progress / fadeAt;
		}
		else
		{
			tempColor.a = 0f;
		}
		progressBar.color = tempColor;
	}
}
