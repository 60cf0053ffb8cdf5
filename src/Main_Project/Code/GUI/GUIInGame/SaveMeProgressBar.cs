using UnityEngine;

/// <summary>
/// Shows the save-me run progress as a bar toward a target value, with a dot riding the bar's right
/// end. SetProgress turns current/target into a clamped 0..1 fraction, sizes the bar and moves the
/// dot. It then writes the current value either to the dot label or, for a high score, to a
/// separate label that replaces the dot label.
/// </summary>
public class SaveMeProgressBar : MonoBehaviour
{
	[SerializeField]
	private tk2dSlicedSprite progressBar;
	[SerializeField]
	private tk2dSlicedSprite background;
	[SerializeField]
	private Vector2 barDimensions;
	[SerializeField]
	private int minXDimension;
	[SerializeField]
	private Transform dot;
	[SerializeField]
	private tk2dTextMesh dotValue;
	[SerializeField]
	private tk2dTextMesh highScoreValue;
	[SerializeField]
	private tk2dTextMesh currentValue;
	[SerializeField]
	private tk2dTextMesh targetValue;
	private float progress;
	private bool isHighScoreActivated;
	/// <summary>
	/// Exactly one of the dot label and the high-score label is visible; Awake sets the dot label
	/// on to match the initial false.
	/// </summary>
	private bool IsHighScoreActivated {
		get {
			return isHighScoreActivated;
		}
		set {
			if (isHighScoreActivated != value) {
				isHighScoreActivated = value;
				dotValue.gameObject.SetActive(!value);
				highScoreValue.gameObject.SetActive(value);
			}
		}
	}
		
	/// <summary>
	/// Clamped to 0..1, so a current value past the target still draws a full bar.
	/// </summary>
	private float Progress {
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
			UpdateProgress();
		}
	}
	
	private void Awake() {
		if (tk2dSystem.IsRetina) {
			barDimensions *= 2.0f;
		}
		dotValue.gameObject.SetActive(true);
		highScoreValue.gameObject.SetActive(false);
		
		// The background always spans the full bar, and the fill starts at its minimum width.
		background.dimensions = new Vector2(barDimensions.x, barDimensions.y);
		progressBar.dimensions = new Vector2(minXDimension, barDimensions.y);
	}
	
	public void SetProgress(int currentValueParam, int targetValueParam, bool isHighscore = false)
    {
		// Float division: 50 of 200 gives 0.25, and a zero target with a positive current gives
		// infinity, which the setter clamps to 1.
		Progress = (float)currentValueParam / (float)targetValueParam;
		UpdateProgress();        
		currentValue.text = currentValueParam.ToString();
		targetValue.text = targetValueParam.ToString();
		if (isHighscore)
        {
            highScoreValue.text = currentValueParam.ToString();
        }
		else
        {
			dotValue.text = currentValueParam.ToString();
		}
		IsHighScoreActivated = isHighscore;
	}
	
	/// <summary>
	/// The width never drops below minXDimension. On a 300-wide bar, 0.25 gives 75, and the dot is
	/// placed at x 75 to mark the fill's end.
	/// </summary>
	private void UpdateProgress() {
		float dimension = barDimensions.x * Progress;
		progressBar.dimensions = new Vector2((dimension < minXDimension) ? minXDimension : dimension , barDimensions.y);
		dot.localPosition = new Vector3(progressBar.dimensions.x, dot.localPosition.y, dot.localPosition.z);
	}	
}
