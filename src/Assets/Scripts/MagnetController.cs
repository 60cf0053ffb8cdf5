/*
 * Drives a magnet view that follows the actor. Making it visible wires the actor's jump, slide and
 * strafe events to animator triggers and starts a coroutine pinning the view's height to the
 * actor's. Show and Hide flip IsVisible, then run the scale and FX transparency tweens; when the
 * hide tween finishes, the view is deactivated, or the whole object is destroyed on request. Pause
 * and Resume freeze and restart the animator, the idle Animation and every particle system under
 * fxRoot.
 */
using System.Collections;
using UnityEngine;

public class MagnetController : MonoBehaviour
{
	private const float NORMAL_SPEED = 1f;

	private const float PAUSED_SPEED = 0f;

	[SerializeField]
	private GameObject view;

	[SerializeField]
	private Animation idleAnimation;

	[SerializeField]
	private TweenScale tweenScaleComponent;

	[SerializeField]
	private GameObject fxRoot;

	[SerializeField]
	private float tweenDuration;

	[SerializeField]
	private Animator magnetAnimator;

	private readonly int JumpHash = Animator.StringToHash("Jump");

	private readonly int SlideHash = Animator.StringToHash("Slide");

	private readonly int StrafeLeftHash = Animator.StringToHash("StrafeLeft");

	private readonly int StrafeRightHash = Animator.StringToHash("StrafeRight");

	private readonly int TrackIdHash = Animator.StringToHash("TrackId");

	private readonly int ResetHash = Animator.StringToHash("Reset");

	private readonly int ForseResetHash = Animator.StringToHash("ForseReset");

	private readonly int MiddleTrackHash = Animator.StringToHash("MiddleTrack");

	private readonly int DefaultHash = Animator.StringToHash("Default");

	private TweenMaterialTransparency[] fxMaterialTweeners;

	private ParticleSystem[] fxComponents;

	private Transform cachedTransform;

	private bool isVisible;

	private bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			isVisible = value;
			if (isVisible)
			{
				// Becoming visible subscribes, resumes playback and puts layer 0 in Default and
				// layer 1 in MiddleTrack. It then syncs TrackId with the actor's track, activates
				// the view and starts the height loop. Hiding leaves deactivation to TweenOut.
				Subscribe();
				Resume();
				magnetAnimator.enabled = true;
				magnetAnimator.Play(DefaultHash, 0);
				magnetAnimator.Play(MiddleTrackHash, 1);
				magnetAnimator.SetInteger(TrackIdHash, SingletonMonoBehaviour<Actor>.Instance.CurrentTrack);
				view.SetActive(true);
				StartCoroutine(UpdateHeight());
			}
			else
			{
				Unsubscribe();
				// Pending triggers are cleared so they do not fire the next time the animator is
				// enabled.
				magnetAnimator.ResetTrigger(JumpHash);
				magnetAnimator.ResetTrigger(SlideHash);
				magnetAnimator.ResetTrigger(StrafeLeftHash);
				magnetAnimator.ResetTrigger(StrafeRightHash);
				magnetAnimator.ResetTrigger(ResetHash);
				magnetAnimator.ResetTrigger(ForseResetHash);
				magnetAnimator.enabled = false;
			}
		}
	}

	private Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = base.transform;
			}
			return cachedTransform;
		}
	}

	private TweenMaterialTransparency[] FxMaterialTweeners
	{
		get
		{
			if (fxMaterialTweeners == null)
			{
				// Cached on first use, including inactive children.
				fxMaterialTweeners = fxRoot.GetComponentsInChildren<TweenMaterialTransparency>(true);
			}
			return fxMaterialTweeners;
		}
	}

	private ParticleSystem[] FxComponents
	{
		get
		{
			if (fxComponents == null)
			{
				fxComponents = fxRoot.GetComponentsInChildren<ParticleSystem>(true);
			}
			return fxComponents;
		}
	}

	private void Awake()
	{
		tweenScaleComponent.duration = tweenDuration;
		// FX tweeners get the same duration as the scale tween and are put in their end state at
		// once; Hide then runs without destroying.
		TweenMaterialTransparency[] array = FxMaterialTweeners;
		foreach (TweenMaterialTransparency tweenMaterialTransparency in array)
		{
			tweenMaterialTransparency.duration = tweenDuration;
			tweenMaterialTransparency.SetEndStateImmediately();
		}
		Hide();
	}

	public void Show()
	{
		IsVisible = true;
		TweenIn();
	}

	public void Hide(bool destroyedAfterHide = false)
	{
		IsVisible = false;
		TweenOut(destroyedAfterHide);
	}

	public void Pause()
	{
		magnetAnimator.speed = 0f;
		// The idle clip's state speed is set to 0 rather than stopping the Animation.
		idleAnimation[idleAnimation.clip.name].speed = 0f;
		ParticleSystem[] array = FxComponents;
		foreach (ParticleSystem particleSystem in array)
		{
			particleSystem.Pause();
		}
	}

	public void Resume()
	{
		magnetAnimator.speed = 1f;
		idleAnimation[idleAnimation.clip.name].speed = 1f;
		ParticleSystem[] array = FxComponents;
		foreach (ParticleSystem particleSystem in array)
		{
			particleSystem.Play();
		}
	}

	private void TweenIn()
	{
		tweenScaleComponent.SetEndState(0f);
		TweenMaterialTransparency[] array = FxMaterialTweeners;
		foreach (TweenMaterialTransparency tweenMaterialTransparency in array)
		{
			tweenMaterialTransparency.SetBeginState();
		}
	}

	private void TweenOut(bool destroyedAfterHide = false)
	{
		TweenMaterialTransparency[] array = FxMaterialTweeners;
		foreach (TweenMaterialTransparency tweenMaterialTransparency in array)
		{
			tweenMaterialTransparency.SetEndState(0f);
		}
		tweenScaleComponent.SetBeginState();
		// The delegate captures destroyedAfterHide, so the choice made at Hide is applied when the
		// scale tween finishes.
		tweenScaleComponent.SetOnFinishedDelegate(delegate
		{
			if (destroyedAfterHide)
			{
				Object.Destroy(base.gameObject);
			}
			else
			{
				view.SetActive(false);
			}
		});
	}

	private void OnDestroy()
	{
		// Actor's events are static, so without this they would keep calling into a destroyed
		// component.
		Unsubscribe();
	}

	private void Subscribe()
	{
		Actor.JumpEvent += Actor_JumpEvent;
		Actor.SlideEvent += Actor_SlideEvent;
		Actor.StrafeLeftEvent += Actor_StrafeLeftEvent;
		Actor.StrafeRightEvent += Actor_StrafeRightEvent;
	}

	private void Unsubscribe()
	{
		Actor.JumpEvent -= Actor_JumpEvent;
		Actor.SlideEvent -= Actor_SlideEvent;
		Actor.StrafeLeftEvent -= Actor_StrafeLeftEvent;
		Actor.StrafeRightEvent -= Actor_StrafeRightEvent;
	}

	private void Actor_JumpEvent()
	{
		magnetAnimator.SetTrigger(JumpHash);
	}

	private void Actor_SlideEvent()
	{
		magnetAnimator.SetTrigger(SlideHash);
	}

	private void Actor_StrafeLeftEvent()
	{
		// Left strafes are passed on only while the actor's track is above -1 and right strafes
		// only while it is below 1, so no trigger fires at the edge tracks.
		if (SingletonMonoBehaviour<Actor>.Instance.CurrentTrack > -1)
		{
			magnetAnimator.SetInteger(TrackIdHash, SingletonMonoBehaviour<Actor>.Instance.CurrentTrack);
			magnetAnimator.SetTrigger(StrafeLeftHash);
		}
	}

	private void Actor_StrafeRightEvent()
	{
		if (SingletonMonoBehaviour<Actor>.Instance.CurrentTrack < 1)
		{
			magnetAnimator.SetInteger(TrackIdHash, SingletonMonoBehaviour<Actor>.Instance.CurrentTrack);
			magnetAnimator.SetTrigger(StrafeRightHash);
		}
	}

	private IEnumerator UpdateHeight()
	{
		Vector3 nextPosition = default(Vector3);
		// Ends on its own once IsVisible turns false.
		while (IsVisible)
		{
			nextPosition.Set(CachedTransform.position.x, SingletonMonoBehaviour<Actor>.Instance.ActualHeight, CachedTransform.position.z);
			// float.Epsilon is the smallest positive float, so any height change fires ForseReset
			// before the view moves.
			if (Mathf.Abs(nextPosition.y - CachedTransform.position.y) > float.Epsilon)
			{
				magnetAnimator.SetTrigger(ForseResetHash);
			}
			CachedTransform.position = nextPosition;
			yield return null;
		}
	}
}
