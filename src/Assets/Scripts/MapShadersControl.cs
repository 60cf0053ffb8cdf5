/*
 * Switches the current rig's materials between shader variants named with WARPFX and with MAPWARP,
 * finding each counterpart with Shader.Find after replacing that token in the shader name.
 * SetMapShaders moves WARPFX materials to MAPWARP once, guarded by isMapShadersOn.
 * SetSessionShaders moves the rest back when map shaders are on or when forced, and always clears
 * the flag. Scene load, Reset and OnDestroy force the session variants.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapShadersControl : MonoBehaviour
{
	private const string MAP_WARP = "MAPWARP";

	private const string SESSION_WARP = "WARPFX";

	private bool isMapShadersOn;

	private Actor cachedActor;

	/// <summary>
	/// Grows across calls and is never pruned. Entries are sharedMaterials, so a shader swap
	/// affects every renderer using that material.
	/// </summary>
	private List<Material> defaultBuddyMats = new List<Material>();

	private Actor CachedActor
	{
		get
		{
			if (cachedActor == null)
			{
				cachedActor = SingletonMonoBehaviour<Actor>.Instance;
			}
			return cachedActor;
		}
	}

	private void OnSceneLoaded()
	{
		CollectMaterials();
		SetSessionShaders(true);
	}

	private void Reset()
	{
		SetSessionShaders(true);
	}

	private void OnDestroy()
	{
		SetSessionShaders(true);
	}

	public void SetMapShaders()
	{
		if (isMapShadersOn)
		{
			return;
		}
		CollectMaterials();
		foreach (Material defaultBuddyMat in defaultBuddyMats)
		{
			if (defaultBuddyMat != null)
			{
				bool flag = defaultBuddyMat.shader.name.Contains("WARPFX");
				if (flag)
				{
					defaultBuddyMat.shader = NeedShaderFor(false, defaultBuddyMat.shader);
				}
			}
		}
		isMapShadersOn = true;
	}

	public void SetSessionShaders(bool immediately = false)
	{
		if (isMapShadersOn || immediately)
		{
			foreach (Material defaultBuddyMat in defaultBuddyMats)
			{
				if (defaultBuddyMat != null)
				{
					bool flag = defaultBuddyMat.shader.name.Contains("WARPFX");
					if (!flag)
					{
						defaultBuddyMat.shader = NeedShaderFor(true, defaultBuddyMat.shader);
					}
				}
			}
		}
		isMapShadersOn = false;
	}

	private void CollectMaterials()
	{
		Renderer[] componentsInChildren = CachedActor.RigController.CurrentRig.gameObject.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer renderer in componentsInChildren)
		{
			Material[] sharedMaterials = renderer.GetComponent<Renderer>().sharedMaterials;
			foreach (Material item in sharedMaterials)
			{
				if (!defaultBuddyMats.Contains(item))
				{
					defaultBuddyMats.Add(item);
				}
			}
		}
	}

	private Shader NeedShaderFor(bool forSession, Shader oldShader)
	{
		if (oldShader == null)
		{
			return null;
		}
		Shader shader = Shader.Find(oldShader.name.Replace((!forSession) ? "WARPFX" : "MAPWARP", (!forSession) ? "MAPWARP" : "WARPFX"));
		if (shader == null)
		{
			// A missing counterpart is logged and the old shader kept, leaving the material
			// unchanged.
			CustomDebug.LogError("No shader found with name = " + oldShader.name);
			return oldShader;
		}
		return shader;
	}
}
