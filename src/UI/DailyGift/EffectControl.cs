using UnityEngine;

public class EffectControl : MonoBehaviour
{
	private ParticleSystem[] particleSystems;

	private ParticleSystem[] ParticleSystems
	{
		get
		{
			if (particleSystems == null)
			{
				CollectParticleSystems();
			}
			return particleSystems;
		}
	}

	public void CollectParticleSystems()
	{
		particleSystems = GetComponentsInChildren<ParticleSystem>(true);
	}

	public void Play()
	{
		gameObject.SetActive(true);
		Ability.ResetFX(ParticleSystems);
	}

	public void Stop()
	{
		Ability.StopFX(ParticleSystems, true);
	}
}
