/*
 * Waits half a second after Start, then enables the animator and plays the particle effect in the
 * same frame.
 */
using System.Collections;
using UnityEngine;

public class MapAnimatedObjectsSynchronizer : MonoBehaviour
{
	private const float PLAY_DELAY = 0.5f;

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private ParticleSystem effect;

	private void Start()
	{
		StartCoroutine(PlayCoroutine());
	}

	private IEnumerator PlayCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		anim.enabled = true;
		effect.Play();
	}
}
