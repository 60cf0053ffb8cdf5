/*
 * Pooled star effect whose trail widths and particle size and speed are resized relative to the
 * last applied scale. Creation from the pool forces the base values at scale 1. Later calls
 * multiply each value by the ratio of the new scale to the previous one.
 */
using UnityEngine;
using PathologicalGames;

public class GUIMissionBigStar : GUIControl, IPoolCallback {
	private const float TRAIL_END_WIDTH = 100;
	private const float TRAIL_START_WIDTH = 50;
	private const float PARTICLE_START_SPEED = 200f;
	private const float PARTICLE_START_SIZE = 100f;

	[SerializeField] GameObject idleEffectsRoot;
	[SerializeField] public TrailRenderer trail;
	[SerializeField] ParticleSystem resizableSystem;

	/// <summary>
	/// Scale last applied; it is the divisor for the next relative resize.
	/// </summary>
	private float currentScale;

	public void OnCreateFromPool() {
		SetSclale(1f, true);
	}

	public void OnReturnToPool() {

	}

	public void OnPop() {

	}

	public void OnPush() {

	}

	public void DisableIdleEffects(bool enable) {
		// Sets the active state of the idle effects directly to the argument.
		idleEffectsRoot.SetActive(enable);
	}

	public void SetSclale(float scale, bool force = false) {
		if (force) {
			trail.endWidth = TRAIL_END_WIDTH;
			trail.startWidth = TRAIL_START_WIDTH;
			resizableSystem.startSize = PARTICLE_START_SIZE;
			resizableSystem.startSpeed = PARTICLE_START_SPEED;
		} else {
			// A stopped particle system is restarted before resizing.
			if (resizableSystem.isStopped)
				resizableSystem.Play();
			// Example: currentScale 1 and scale 0.5 halve each value; a later call with scale 1
			// doubles them back to base.
			trail.endWidth *= scale / currentScale;
			trail.startWidth *= scale / currentScale;
			resizableSystem.startSize *= scale / currentScale;
			resizableSystem.startSpeed *= scale / currentScale;
		}
		currentScale = scale;
	}
}
