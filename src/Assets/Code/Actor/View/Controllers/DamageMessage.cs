/*
 * A floating score label. ShowCustomMessage resets its state, and Update runs up to three
 * overlapping phases each frame. During the delay the label rises at the controller's UpSpeed
 * while x eases toward the target. For ScaleDuration seconds the scale follows the curve and alpha
 * follows the scale. After the delay the position eases from where it stopped to endPos over
 * duration, and then the label returns to the pool and raises OnMessageDestroed.
 */
using System;
using UnityEngine;

public class DamageMessage : MonoBehaviour
{
	private const float MAX_SCALE_COEF = 2f;
	private const float POINTS_FOR_MAX_SCALE = 1500f;
	public event Action<DamageMessage> OnMessageDestroed;
	public tk2dTextMesh textMesh;
    public tk2dTextMesh shadowTextMesh;
    public float ScaleDuration;
    public AnimationCurve Scale;
    
	
	public float duration = 2f;
	
	private Transform cachedTransform;
	private Vector3 endPos;
	private Vector3 startPos;
	private float elapsed;
	private float delay;
	private float scaleElapsed;
	private float scaleCoef;

	private void Awake()
	{
		this.cachedTransform = this.transform;
	}

	public void ShowMessage(int pointsEarned, Vector3 destPosition, float pDelay, Color color)
	{
		// Example: 750 points gives 1 + 0.5 = 1.5. Anything above 1500 points is clamped, giving
		// 2.
		float scale = 1f + Mathf.Clamp((float)pointsEarned/POINTS_FOR_MAX_SCALE, 0f, 1f);
		this.ShowCustomMessage("+" + pointsEarned.ToString(), destPosition, pDelay, color, scale);
	}

	public void ShowCustomMessage(string message, Vector3 destPosition, float pDelay, Color color, float scale)
	{
		textMesh.text = shadowTextMesh.text = message;
		this.transform.localScale = Vector3.one;
		textMesh.color = color;
		endPos = destPosition;
		startPos = cachedTransform.localPosition;
		delay = pDelay;
		elapsed = 0;
		scaleElapsed = 0;
		scaleCoef = scale;
	}
	
	void Update ()
	{
		if (delay > 0 )
		{
			delay -= Time.deltaTime;
			// Keeps z fixed at 1000, as the phase after the delay also does.
			var pos = new Vector3(MathUtil.EaseInOutQuad(this.transform.localPosition.x, endPos.x, 2 * Time.deltaTime), this.transform.localPosition.y + SingletonMonoBehaviour<DamageViewController>.Instance.UpSpeed*Time.deltaTime, 1000);
			
			this.transform.localPosition = pos;

			if (delay <= 0)
			{
				// Capturing the position at the end of the delay makes the next phase start from
				// the drifted spot instead of jumping back.
				startPos = cachedTransform.localPosition;
			}
		}

		if (scaleElapsed < ScaleDuration)
		{
			scaleElapsed += Time.deltaTime;
			float scale = Scale.Evaluate(scaleElapsed / ScaleDuration) * scaleCoef;
			
			this.transform.localScale = Vector3.one * scale;
			// Example: a curve scale of 0.5 sets text alpha to 0.5, while the shadow's alpha is
			// capped at 0.25.
			textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, Mathf.Clamp(scale, 0f, 1f));
			shadowTextMesh.color = new Color(shadowTextMesh.color.r, shadowTextMesh.color.g, shadowTextMesh.color.b, Mathf.Clamp(scale, 0f, .25f));
		}

		// With a delay of zero, this phase runs from the first frame, starting at the startPos
		// captured in ShowCustomMessage.
		if (delay <= 0)
		{
			elapsed += Time.deltaTime;

			var pos = new Vector3(MathUtil.EaseInOutQuad(startPos.x, endPos.x, elapsed / duration), MathUtil.EaseInOutQuad(startPos.y, endPos.y, elapsed / duration), 1000);
			
			this.transform.localPosition = pos;

			if (elapsed > duration)
			{
				// The label goes back to the pool before listeners are told, so the controller
				// removes it from its list afterwards.
				ObjectPoolHelper.ReturnToPool(this.gameObject);
                if (OnMessageDestroed != null)
				{
					OnMessageDestroed(this);
				}
			}
		}
	}
}
