/*
 * During a death sequence, fades nearby obstacles by moving their materials to transparent shader
 * variants and lowering a transparency property, then restores them. Actor's buddy-death event
 * records the hit type and track and starts following, frame by frame, which track the camera is
 * over; the camera's death-animation event stops that. Obstacle selection, shader swapping and the
 * fade coroutine all share affectedShaderMaterials. Resurrect and reset-to-start events run
 * ResetState, which stops the fade and puts shaders and values back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FatalityHandler : MonoBehaviour
{
	private const string ZWRITE_PROPERTY = "ZWRITE";

	private const string TRANSPARENT_PROPERTY = "TRANSPARENT";

	[SerializeField]
	private float distanceToFadeObstacles;

	[SerializeField]
	private float timeToFadeAffectedObstacle;

	/// <summary>
	/// Each changed material maps to the transparency value it had before fading. The value is read
	/// from _MainTexTransparency when that property is present, otherwise from _Transparency, and
	/// ResetAffectedMaterials writes it back.
	/// </summary>
	private Dictionary<Material, float> affectedShaderMaterials = new Dictionary<Material, float>();

	/// <summary>
	/// Track under the camera, set by the death event and updated in Update; it is one end of the
	/// fence range in GetAffectedObstacles.
	/// </summary>
	private int prevCameraTrack;

	private bool isFatalityPlaying;

	private ObstacleHitType obstacleHitType;

	private int texTransparencyID;

	private int transparencyID;

	private Transform cachedCameraTransform;

	private Transform CachedCameraTransform
	{
		get
		{
			if (cachedCameraTransform == null)
			{
				cachedCameraTransform = SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraTransform;
			}
			return cachedCameraTransform;
		}
	}

	private void Awake()
	{
		texTransparencyID = Shader.PropertyToID("_MainTexTransparency");
		transparencyID = Shader.PropertyToID("_Transparency");
	}

	private void OnEnable()
	{
		Actor.BuddyDeathEvent += Actor_BuddyDeathEvent;
		Actor.ResurrectEvent += ResetState;
		Actor.ResetToStartEvent += ResetState;
		ThirdPersonCameraControl.OnDeathAnimationFinished += DisableFatalityPlaying;
	}

	private void OnDisable()
	{
		Actor.BuddyDeathEvent -= Actor_BuddyDeathEvent;
		Actor.ResurrectEvent -= ResetState;
		Actor.ResetToStartEvent -= ResetState;
		ThirdPersonCameraControl.OnDeathAnimationFinished -= DisableFatalityPlaying;
	}

	private void Update()
	{
		if (isFatalityPlaying)
		{
			int trackId = SingletonMonoBehaviour<Actor>.Instance.GetTrackId(CachedCameraTransform.position.x);
			if (prevCameraTrack != trackId)
			{
				prevCameraTrack = trackId;
			}
		}
	}

	private void DisableFatalityPlaying()
	{
		isFatalityPlaying = false;
	}

	private List<LevelComponentObstacle> GetAffectedObstacles(int trackId, ObstacleHitType hitType)
	{
		List<LevelComponentObstacle> allObstacles = LevelComponentObstacle.AllObstacles;
		// For hits other than Strafe, the obstacle the actor last collided with is dropped so it
		// is not faded.
		if (hitType != ObstacleHitType.Strafe)
		{
			allObstacles.Remove(SingletonMonoBehaviour<Actor>.Instance.lastCollided);
		}
		List<LevelComponentObstacle> list = new List<LevelComponentObstacle>();
		// World x of the given track, e.g. width 2 and track -1 give -2.
		float num = SingletonMonoBehaviour<Actor>.Instance.trackWidth * (float)trackId;
		foreach (LevelComponentObstacle item in allObstacles)
		{
			if (!item.IsHidden && item.ActualPosition.z <= distanceToFadeObstacles && item.ComponentType != LevelComponentType.MonsterTruck && item.ComponentType != LevelComponentType.PinkBear && item.ComponentType != LevelComponentType.Helicopter && item.ComponentType != LevelComponentType.Train)
			{
				if (item.TraceXLine(num))
				{
					list.Add(item);
				}
				else if (item.ComponentType == LevelComponentType.Fence)
				{
					// A fence counts when its x lies between the x of the camera's track and the x
					// of the given track, in either order. With width 2 and tracks -1 and 1 the
					// range is -2 to 2, so a fence at x 0 is faded.
					float num2 = (float)prevCameraTrack * SingletonMonoBehaviour<Actor>.Instance.trackWidth;
					float num3 = (float)trackId * SingletonMonoBehaviour<Actor>.Instance.trackWidth;
					float x = item.ActualPosition.x;
					if ((x >= num2 && x <= num3) || (x <= num2 && x >= num3))
					{
						list.Add(item);
					}
				}
			}
		}
		return list;
	}

	private void HideAffectedObstacles(int trackId, ObstacleHitType hitType)
	{
		List<LevelComponentObstacle> affectedObstacles = GetAffectedObstacles(trackId, hitType);
		foreach (LevelComponentObstacle item in affectedObstacles)
		{
			ReplaceObstacleShaders(item);
			tmBatchObject[] componentsInChildren = item.GetComponentsInChildren<tmBatchObject>();
			if (componentsInChildren != null)
			{
				tmBatchObject[] array = componentsInChildren;
				foreach (tmBatchObject tmBatchObject in array)
				{
					tmBatchObject.Unbatch();
				}
			}
		}
		affectedObstacles.Clear();
	}

	private bool TryToReplaceShader(Material targetMaterial, string oldValueToReplace, string newValueToReplace)
	{
		bool result = false;
		// Acts only when the name holds the old token and not yet the new one, so a swapped
		// material is not swapped twice. It returns false when no shader with the new name is
		// found.
		if (targetMaterial.shader.name.Contains(oldValueToReplace) && !targetMaterial.shader.name.Contains(newValueToReplace))
		{
			string shanderName = targetMaterial.shader.name.Replace(oldValueToReplace, newValueToReplace);
			Shader shader = GetShader(shanderName);
			if (shader != null)
			{
				targetMaterial.shader = shader;
				result = true;
			}
		}
		return result;
	}

	private void ReplaceObstacleShaders(LevelComponentObstacle targetObstacle)
	{
		MeshRenderer[] componentsInChildren = targetObstacle.GetComponentsInChildren<MeshRenderer>();
		if (componentsInChildren == null)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Material[] materials = componentsInChildren[i].materials;
			foreach (Material material in materials)
			{
				// Each material is recorded once. A material that already has a transparency
				// property keeps its shader; any other is recorded only if a TRANSPARENT variant
				// of its shader was found.
				if (!affectedShaderMaterials.ContainsKey(material) && (material.HasProperty(texTransparencyID) || material.HasProperty(transparencyID) || TryToReplaceShader(material, "ZWRITE", "TRANSPARENT")))
				{
					int propertyID = ((!material.HasProperty(texTransparencyID)) ? transparencyID : texTransparencyID);
					affectedShaderMaterials.Add(material, material.GetFloat(propertyID));
				}
			}
		}
	}

	private void ResetAffectedMaterials()
	{
		foreach (Material key in affectedShaderMaterials.Keys)
		{
			// The shader is swapped back before the property is chosen, so the ID comes from the
			// restored shader.
			TryToReplaceShader(key, "TRANSPARENT", "ZWRITE");
			int propertyID = ((!key.HasProperty(texTransparencyID)) ? transparencyID : texTransparencyID);
			key.SetFloat(propertyID, affectedShaderMaterials[key]);
		}
		affectedShaderMaterials.Clear();
	}

	private void StartFadeAffectedObstacles()
	{
		// Started and stopped by name, since StopCoroutine with a string only stops coroutines
		// started that way.
		StartCoroutine("FadeAffectedObstaclesCoroutine");
	}

	private void StopFadeAffectedObstacles()
	{
		StopCoroutine("FadeAffectedObstaclesCoroutine");
	}

	private IEnumerator FadeAffectedObstaclesCoroutine()
	{
		// Transparency falls by 1 over timeToFadeAffectedObstacle seconds: with 0.5 s it drops 2
		// per second, about 0.033 per frame at 60 fps. A time of 0 makes the loop run no frames.
		float decreaseAmount = 1f / timeToFadeAffectedObstacle;
		float timer = 0f;
		while (timer < timeToFadeAffectedObstacle)
		{
			foreach (Material mat in affectedShaderMaterials.Keys)
			{
				int propertyID = ((!mat.HasProperty(texTransparencyID)) ? transparencyID : texTransparencyID);
				float transparency = mat.GetFloat(propertyID);
				transparency -= decreaseAmount * Time.deltaTime;
				mat.SetFloat(propertyID, transparency);
			}
			timer += Time.deltaTime;
			yield return null;
		}
	}

	private Shader GetShader(string shanderName)
	{
		Shader shader = Shader.Find(shanderName);
		if (shader == null)
		{
			CustomDebug.LogError("No shader found with name = " + shanderName);
			return null;
		}
		return shader;
	}

	private void ResetState()
	{
		// Runs only after a death was recorded, so reset events outside a death sequence leave
		// materials alone.
		if (obstacleHitType != ObstacleHitType.None)
		{
			isFatalityPlaying = false;
			obstacleHitType = ObstacleHitType.None;
			StopFadeAffectedObstacles();
			ResetAffectedMaterials();
		}
	}

	private void Actor_BuddyDeathEvent(ObstacleHitType hitType, int trackId)
	{
		prevCameraTrack = trackId;
		obstacleHitType = hitType;
		isFatalityPlaying = true;
	}
}
