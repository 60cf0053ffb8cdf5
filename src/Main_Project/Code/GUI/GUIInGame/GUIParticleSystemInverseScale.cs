/*
 * Collects the ParticleSystem components on this object and its children, inactive ones included,
 * when the object wakes. The array is filled on first access of the property and cached after
 * that.
 */
using UnityEngine;

public class GUIParticleSystemInverseScale : MonoBehaviour {
	private ParticleSystem[] attachedParticleSystems;
	private ParticleSystem[] AttachedParticleSystems {
		get {
			if (attachedParticleSystems == null) {
				attachedParticleSystems = GetComponentsInChildren<ParticleSystem> (true);	
			} 
			return attachedParticleSystems;
		} 
	}
	
	private void Awake () {
		UpdateStartSize ();
	}

	private void UpdateStartSize() {
		if (AttachedParticleSystems != null) {
			foreach (ParticleSystem psys in AttachedParticleSystems) {
			}
		}
	}
}
