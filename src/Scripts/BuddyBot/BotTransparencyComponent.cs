/*
 * Fades the bot's material toward transparency while the actor slides, and back to opaque on a
 * jump, a full hit or after a delay. Awake takes the renderer's material and looks up a sibling
 * shader whose name has ZWRITE replaced by TRANSPARENT. StartAnimate swaps in that shader and sets
 * a linear curve from 1 down to minPropertyValue. Update samples the curve into the material float
 * until the value stops changing. StopAnimate plays the reverse curve and, through the Scheduler,
 * restores the original shader and the eyes after delayBeforeResetProperty.
 */
using UnityEngine;
using System.Collections;

public class BotTransparencyComponent : MonoBehaviour
{
	private const string ZWRITE_PROPERTY = "ZWRITE";
	private const string TRANSPARENT_PROPERTY = "TRANSPARENT";
	private const float MAX_PROPERTY_VALUE = 1f;
	private const string PROPERTY_NAME = "_MainTexTransparency";

	[SerializeField] private SkinnedMeshRenderer botMeshRenderer;
	[SerializeField] [Range(0, 1)] private float minPropertyValue;
	[SerializeField] private float duration;
	[SerializeField] private float delayBeforeResetProperty;
	private Material targetMaterial;
	private int propertyId;
	private bool isPropertyAnimated;
	private float propertyValue;
	/// <summary>
	/// True between StartAnimate and StopAnimate, so a fade starts only once per slide and stopping
	/// does nothing if no fade ran.
	/// </summary>
	private bool isPropertyShouldBeStopped;
	private AnimationCurve propertyCurve;
	private float currentDuration;
	private Shader originalShader;
	private Shader shaderWithTransparency;

	private GameStateMachine cachedGameStateMachine;
	private GameStateMachine CachedGameStateMachine
	{ get {
			if (cachedGameStateMachine == null)
				cachedGameStateMachine = GameStateMachine.Instance;
			return cachedGameStateMachine;
	}}

	private void Awake()
	{
		targetMaterial = botMeshRenderer.material;
		originalShader = targetMaterial.shader;
		propertyId = Shader.PropertyToID(PROPERTY_NAME);
		var name = originalShader.name.Replace(ZWRITE_PROPERTY, TRANSPARENT_PROPERTY);
		shaderWithTransparency = GetShader(name);
	}

	private void OnEnable()
	{
		Actor.SlideEvent += StartAnimate;
		Actor.JumpEvent += StopAnimate;
		Actor.FullHitEvent += StopAnimate;
	}

	private void OnDisable()
	{
		Actor.SlideEvent -= StartAnimate;
		Actor.JumpEvent -= StopAnimate;
		Actor.FullHitEvent -= StopAnimate;
	}

	private void Update()
	{
		if (isPropertyAnimated)
		{
			currentDuration += Time.deltaTime;
			// The curve holds its end key past duration, so the clamped value settles and the
			// animation ends on the first frame it changes by no more than epsilon.
			var value = Mathf.Clamp(propertyCurve.Evaluate(currentDuration), minPropertyValue, MAX_PROPERTY_VALUE);
			if (Mathf.Abs(value - propertyValue) > float.Epsilon)
			{
				propertyValue = value;
				SetPropertyValue(propertyValue);
			}
			else
			{
				isPropertyAnimated = false;
				currentDuration = 0f;
			}
		}
	}

	private void SetPropertyValue(float value)
	{
		targetMaterial.SetFloat(propertyId, value);
	}

	private void StartAnimate()
	{
		if (SingletonMonoBehaviour<BuddyBotActor>.Instance.IsVisible && 
		    !isPropertyShouldBeStopped)
		{
			// Cancels any pending shader restore from an earlier stop so it cannot swap the opaque
			// shader in mid-fade.
			SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleAllMethodForTarget(this);
			// The fade reverses by itself after delayBeforeResetProperty seconds of game time,
			// even if no jump or hit arrives.
			StartCoroutine(StopAnimateTimer(StopAnimate));
			targetMaterial.shader = shaderWithTransparency;
			isPropertyAnimated = true;
			isPropertyShouldBeStopped = true;
			propertyCurve = AnimationCurve.Linear(0f, MAX_PROPERTY_VALUE, duration, minPropertyValue);
			SingletonMonoBehaviour<BuddyBotActor>.Instance.HideEyes();
		}
	}

	private IEnumerator StopAnimateTimer(System.Action onComplete)
	{
		var timer = 0f;
		while (timer < delayBeforeResetProperty)
		{
			yield return null;
			timer += CachedGameStateMachine.GameDeltaTime;
		}
		if(onComplete != null)
			onComplete();
	}

	private void StopAnimate()
	{
		if (isPropertyShouldBeStopped)
		{
			SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleAllMethodForTarget(this);
			// Reuses the Update loop with the curve reversed, ramping from minPropertyValue back
			// up to 1 over duration.
			isPropertyAnimated = true;
			isPropertyShouldBeStopped = false;
			propertyCurve = AnimationCurve.Linear(0f, minPropertyValue, duration, MAX_PROPERTY_VALUE);
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => {
				targetMaterial.shader = originalShader;
				SingletonMonoBehaviour<BuddyBotActor>.Instance.ShowEyes();
			}, delayBeforeResetProperty);
		}
	}

	private Shader GetShader(string shanderName)
	{
		var s = Shader.Find(shanderName);
		// Logs and returns null when no shader has that name.
		if (s == null) {
			CustomDebug.LogError("No shader found with name = " + shanderName);
			return null;
		}
		return s;
	}
}
