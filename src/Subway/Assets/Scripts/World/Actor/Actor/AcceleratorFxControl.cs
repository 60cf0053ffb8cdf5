/*
 * Runs the trail and particle effects that follow the player character while an acceleration boost
 * is active. When a run starts, it clones the serialized trail and particle templates onto the
 * current rig's bones or onto the actor's transform. It keeps the particle systems in a list and
 * any transparency tweeners in a dictionary. The accelerated event sets IsActivated, whose setter
 * switches particle emission and the effect camera on or off and, through IsFadeableEffectsShown,
 * shows or fades out the tweened objects. Update fades those objects early once less than half a
 * second of boost remains.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcceleratorFxControl : MonoBehaviour
{
    [SerializeField]
    private TrailInfo[] info;
    [SerializeField]
    private ParticlesInfo[] particlesInfo;

    private BuddyRig currentBuddyRig;
    private List<ParticleSystem> particles = new List<ParticleSystem>();
    /// <summary>
    /// Maps each cloned effect object to its transparency tweener. Only clones that have a tweener
    /// are added, so only these are shown and faded by ShowFadableEffects and HideFadableEffects.
    /// </summary>
    private Dictionary<GameObject, TweenMaterialTransparency> fadeEffectsDictionary = new Dictionary<GameObject, TweenMaterialTransparency>();

    private bool isActivated;
    private bool isFadeableEffectsShown;
    private float fadeMaterialDuration;

    private bool IsFadeableEffectsShown {
        get
        {
            return isFadeableEffectsShown;
        }
        set
        {
            // The setter acts only when the value changes, so assigning the same value again does
            // not reactivate objects or restart a fade.
            if (isFadeableEffectsShown != value)
            {
                if (value)
                {
                    ShowFadableEffects();
                }
                else
                {
                    HideFadableEffects();
                }

                isFadeableEffectsShown = value;
            }
        }
    }

    private bool IsActivated {
        get {
            return isActivated;
        }
        set {
            if (isActivated != value) {
				isActivated = value;

				if (value) {
					Show();
				} else {
					Hide();
				}
            }
        }
    }

    /// <summary>
    /// Deactivates the serialized templates so they stay hidden. Clones made from them later start
    /// inactive too, because Instantiate copies the active state.
    /// </summary>
    private void Awake ()
    {
        if (info != null)
        {
            for (int i = 0; i < info.Length; i++)
            {
                info[i].Trail.gameObject.SetActive(false);
            }
        }

        if (particlesInfo != null)
        {
            for (int i = 0; i < particlesInfo.Length; i++)
            {
                particlesInfo[i].Root.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static Actor events from calling a
    /// disabled component.
    /// </summary>
    private void OnEnable ()
    {
        Actor.InitRunEvent += HandlerActorInitRunEvent;
        Actor.OnAccelerated += HandlerActorOnAccelerated;
    }

    private void OnDisable ()
    {
        Actor.InitRunEvent -= HandlerActorInitRunEvent;
        Actor.OnAccelerated -= HandlerActorOnAccelerated;
    }

    private void Update ()
    {
        if (IsActivated)
        {
            // Fades the tweened effects before the boost ends. For example, at 0.4 s estimated
            // remaining they start fading, while particles keep emitting until the accelerated
            // event reports false and Hide runs.
            if (SingletonMonoBehaviour<Actor>.Instance.MovAcceleratorEstimatedTime < 0.5f)
            {
                if (IsFadeableEffectsShown)
                {
                    IsFadeableEffectsShown = false;
                }
            }
        }
    }

    private void AttachFXToNewBuddyRig (BuddyRig newBuddyRig)
    {
        currentBuddyRig = newBuddyRig;

        if (info != null)
        {
            // Replaces the collections with ones holding only the new clones, so later Show and
            // Hide calls act on the effects attached to this rig.
            fadeEffectsDictionary = new Dictionary<GameObject, TweenMaterialTransparency>();

            for (int i = 0; i < info.Length; i++)
            {
                GameObject trail = (GameObject)Instantiate(info[i].Trail.gameObject);

                Transform trailTransform = trail.transform;
                // When HasParent is true, the clone goes under the chosen bone of the rig's
                // Avatar; otherwise it goes under the actor's cached transform. Offset is then
                // local to that parent.
                trailTransform.parent = info[i].HasParent ? currentBuddyRig.Avatar.GetBoneTransform(info[i].Bone) : SingletonMonoBehaviour<Actor>.Instance.CachedTransform;
                trailTransform.localPosition = info[i].Offset;
                trailTransform.localRotation = Quaternion.identity;

                TweenMaterialTransparency trailTransparencyTweener = trail.GetComponent<TweenMaterialTransparency>();

                if (trailTransparencyTweener != null)
                {
                    fadeEffectsDictionary.Add(trail, trailTransparencyTweener);
                }
            }
        }

        if (particlesInfo != null)
        {
            particles = new List<ParticleSystem>();

            for (int i = 0; i < particlesInfo.Length; i++)
            {
                GameObject root = (GameObject)Instantiate(particlesInfo[i].Root);

                Transform rootTransform = root.transform;
                rootTransform.parent = particlesInfo[i].HasParent ? currentBuddyRig.Avatar.GetBoneTransform(particlesInfo[i].Bone) : SingletonMonoBehaviour<Actor>.Instance.CachedTransform;
                rootTransform.localPosition = particlesInfo[i].Offset;
                // Rotation holds Euler angles in degrees, applied relative to the parent.
                rootTransform.localRotation = Quaternion.Euler(particlesInfo[i].Rotation);

                ParticleSystem[] rootParticles = root.GetComponentsInChildren<ParticleSystem>(true);

                if (rootParticles != null)
                {
                    particles.AddRange(rootParticles);

                    // The root is activated but every system's emission is switched off, so
                    // nothing appears until Show enables emission.
                    root.SetActive(true);

                    foreach (ParticleSystem particle in rootParticles)
                    {
                        particle.enableEmission = false;
                    }
                }

                TweenMaterialTransparency particlesTransparencyTweener = root.GetComponent<TweenMaterialTransparency>();

                if (particlesTransparencyTweener != null)
                {
                    fadeEffectsDictionary.Add(root, particlesTransparencyTweener);
                }
            }
        }
    }

    private void Show()
    {
        IsFadeableEffectsShown = true;

        if (particles != null && particles.Count > 0)
        {
            foreach (ParticleSystem particle in particles)
            {
                // Clear followed by Play restarts each system empty, so particles left from an
                // earlier boost do not carry over.
                particle.enableEmission = true;
                particle.Clear();
                particle.Play();
            }
        }

        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.EnableEffectCamera();
    }

    private void ShowFadableEffects()
    {
        if (fadeEffectsDictionary != null && fadeEffectsDictionary.Count > 0)
        {
            foreach (KeyValuePair<GameObject, TweenMaterialTransparency> pair in fadeEffectsDictionary)
            {
                pair.Key.SetActive(true);

                if (pair.Value != null)
                {
                    // Snaps each tweener back to its begin state at once instead of tweening to
                    // it.
                    pair.Value.SetBeginStateImmediately();
                }
            }
        }
    }

    private void HideFadableEffects()
    {
        if (fadeEffectsDictionary != null && fadeEffectsDictionary.Count > 0)
        {
            foreach (KeyValuePair<GameObject, TweenMaterialTransparency> pair in fadeEffectsDictionary)
            {
                if (pair.Value != null)
                {
                    // Objects with a tweener are deactivated only when their tween finishes,
                    // through the finished delegate. Objects without one are deactivated at once
                    // in the else branch.
                    pair.Value.SetEndState(0.0f, null);

                    pair.Value.SetOnFinishedDelegate
                    (
                        delegate
                        {
                            pair.Key.SetActive(false);
                        }
                    );
                }
                else
                {
                    pair.Key.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only emission is turned off here, so particles already emitted live out their lifetime
    /// instead of vanishing.
    /// </summary>
    private void Hide()
    {
        IsFadeableEffectsShown = false;

        if (particles != null && particles.Count > 0)
        {
            foreach (ParticleSystem particle in particles)
            {
                particle.enableEmission = false;
            }
        }

        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.DisableEffectCamera();
    }

    private void HandlerActorInitRunEvent ()
    {
        BuddyRig newBuddyRig = SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig;

        // Reattaches only when the rig has changed, so later runs with the same rig keep the
        // existing clones.
        if (newBuddyRig != null && newBuddyRig != currentBuddyRig)
        {
            AttachFXToNewBuddyRig(newBuddyRig);
        }
    }

    /// <summary>
    /// The event's flag drives IsActivated, whose setter ignores repeats of the current state.
    /// </summary>
    private void HandlerActorOnAccelerated(bool isAccelerated)
    {
        IsActivated = isAccelerated;
    }

    [System.Serializable]
    private struct TrailInfo
    {
        public Trail Trail;
        public HumanBodyBones Bone;
        public Vector3 Offset;
        public bool HasParent;
    }

    [System.Serializable]
    private struct ParticlesInfo
    {
        public GameObject Root;
        public HumanBodyBones Bone;
        public Vector3 Offset;
        public Vector3 Rotation;
        public bool HasParent;
    }
}
