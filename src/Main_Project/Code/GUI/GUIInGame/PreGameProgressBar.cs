/*
 * Draws a horizontal progress bar whose width follows Progress, optionally reshaped by an
 * animation curve. The bar object stays inactive until its width first passes minXDimension. Below
 * that point the width is held at the minimum and the bar fades in linearly instead.
 */
using UnityEngine;

public class PreGameProgressBar : MonoBehaviour {
    [SerializeField]
    private tk2dSlicedSprite progressBar;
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
	
	/// <summary>
	/// Only ever activates the bar; a false value updates the flag but leaves the object active.
	/// </summary>
	private bool IsShown {
		get {
			return isShown;
		}
		set {
			if (isShown != value) {
				isShown = value;
				if (isShown) {
					progressBar.gameObject.SetActive(value);
				}
			}
		}
	}
	
	/// <summary>
	/// The input is clamped to 0..1 and then, when the curve is enabled, passed through it. The
	/// stored value, and so the getter, is the curved one.
	/// </summary>
	public float Progress {
		get {
			return progress;   
		}
		set {
			if (value < 0.0f) {
				progress = 0.0f;
			} else if (value > 1.0f) {
                progress = 1.0f;    
			} else {
				progress = value;
			}
            if (isAnimatingFromCurve)
            {
                progress = curve.Evaluate(progress);
            }
			UpdateProgress();
		}
	}
	
	private void Awake() {
		if (tk2dSystem.IsRetina) {
			barDimensions *= 2.0f;
			minXDimension *= 2;
		}
		// Progress at which the bar reaches minimum width: a 200-wide bar with a minimum of 20
		// fades in up to 0.1.
		fadeAt = (float)minXDimension / barDimensions.x;
		progressBar.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// With the values above, progress 0.05 gives a width of 10, below 20, so the bar is drawn 20
	/// wide and UpdateAlpha sets alpha to 0.5.
	/// </summary>
	private void UpdateProgress() {
		float dimension = barDimensions.x * Progress;
        IsShown = dimension > minXDimension;
        progressBar.dimensions = new Vector2(!IsShown ? minXDimension : dimension, barDimensions.y);
		UpdateAlpha();
	}
	
	private void UpdateAlpha() {
		tempColor = progressBar.color;
        if (Progress > fadeAt)
        {
			tempColor.a = 1.0f;	
		} else if (Progress <= fadeAt && Progress >= 0.0f) {
            tempColor.a = Progress / fadeAt;
		} else {
			tempColor.a  = 0.0f;
		}
		progressBar.color = tempColor;
	}
}
