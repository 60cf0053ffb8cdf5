/*
 * Freezes and restores the animations, animators, particle systems and pausable components set in
 * the inspector. It does this in response to the state machine's pause, resume and reset events.
 * IsPaused filters repeated calls, so ChangeState runs only on a real switch. Only what was
 * running when the pause began is started again on resume.
 */
using System.Collections.Generic;
using UnityEngine;

// Component wich controls pause and resume state during a game
public class PauseResumeOnGameComponent : MonoBehaviour
{
	private const float PAUSE_ANIMATION_SPEED = 0f;
	private const float NORMAL_ANIMATION_SPEED = 1f;

	#region Inspector Settings	
	[SerializeField]
	private Animation[] animations;
	[SerializeField]
	private Animator[] animators;
	[SerializeField]
	private ParticleSystem[] particleSystems;

	[SerializeField]
	private MonoBehaviour[] pausableComponents;
	#endregion

	private Dictionary<ParticleSystem, bool> particleSystemWasPaused;
	private bool isPaused;
	/// <summary>
	/// Holds only the animation states this component disabled, so states that were already off
	/// stay off after resume.
	/// </summary>
	private List<AnimationState> stoppedAnimations = new List<AnimationState>();

	private bool IsPaused
	{
		get
		{
			return isPaused;
		}
		set
		{
			if (isPaused != value)
			{
				isPaused = value;
				ChangeState(isPaused);
			}
		}
	}

	private void OnEnable()
	{
		GameStateMachine.OnGamePaused += PauseOnGame;
		GameStateMachine.OnGameResumed += ResumeOnGame;
		GameStateMachine.GameResetEvent += ResumeOnGame;
		// isPaused starts false, so this does nothing on the first enable. If the object was
		// disabled while paused, it missed the resume event, and this call restores everything.
		ResumeOnGame();
	}

	private void OnDisable()
	{
		GameStateMachine.OnGamePaused -= PauseOnGame;
		GameStateMachine.OnGameResumed -= ResumeOnGame;
		GameStateMachine.GameResetEvent -= ResumeOnGame;
	}

	private void PauseOnGame()
	{
		IsPaused = true;
	}

	private void ResumeOnGame()
	{
		IsPaused = false;
	}

	private void ChangeState(bool isPause)
	{
		if (animations != null)
		{
			if (isPause)
			{
				foreach (Animation anim in animations)
				{
					foreach (AnimationState state in anim)
					{
						if (state.enabled)
						{
							state.enabled = false;
							stoppedAnimations.Add(state);
						}
					}
				}
			}
			else
			{
				foreach (AnimationState state in stoppedAnimations)
				{
					state.enabled = true;
				}
				stoppedAnimations.Clear();
			}
		}

		if (animators != null)
		{
			foreach (Animator anim in animators)
			{
				if (anim != null)
				{
					// A speed of zero freezes animators in their current pose without disabling
					// them.
					anim.speed = isPause ? PAUSE_ANIMATION_SPEED : NORMAL_ANIMATION_SPEED;
				}
			}
		}

		if (pausableComponents != null)
		{
			foreach (var component in pausableComponents)
			{
				// Entries that do not implement IPausableComponent are logged and skipped, and the
				// remaining entries still get the call.
				IPausableComponent pausableComponent = component as IPausableComponent;
				if (pausableComponent != null)
				{
					pausableComponent.SetPause(isPause);
				}
				else
				{
					CustomDebug.LogError("Cast error: object does not implement IPausableComponent interface");
				}
			}
		}

		if (particleSystems != null)
		{
			if (isPause)
			{
				foreach (var partSystem in particleSystems)
				{
					if (partSystem == null)
					{
						return;
					}
					if (particleSystemWasPaused == null)
					{
						particleSystemWasPaused = new Dictionary<ParticleSystem, bool>();
					}
					bool isPaused = partSystem.isPaused;
					// A system that was already paused maps to true and is not played on resume.
					particleSystemWasPaused[partSystem] = isPaused;
					if (!isPaused)
					{
						partSystem.Pause();
					}
				}
			}
			else
			{
				foreach (var partSystem in particleSystems)
				{
					if (particleSystemWasPaused != null)
					{
						if (partSystem != null && particleSystemWasPaused.ContainsKey(partSystem) && !particleSystemWasPaused[partSystem])
						{
							partSystem.Play();
						}
					}
				}
				if (particleSystemWasPaused != null)
				{
					// The dictionary is cleared after resume so the next pause records fresh
					// values.
					particleSystemWasPaused.Clear();
				}
			}
		}
	}
}
