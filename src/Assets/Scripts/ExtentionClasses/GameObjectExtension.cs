using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtension
{
	public static T GetComponentOnlyInParent<T>(this GameObject gameObject) where T : Component
	{
		Transform parent = gameObject.transform.parent;
		return (parent != null) ? parent.GetComponentInParent<T>() : null;
	}

	public static T FindComponentInChildren<T>(this GameObject gameObject) where T : Component
	{
		return gameObject.GetComponentInChildren<T>(true);
	}

	public static void FindComponentsInChildren<T>(this GameObject gameObject, ref List<T> result)
	{
		gameObject.GetComponentsInChildren(true, result);
	}

	// the particle systems under the object, as Ability does for its own
	public static void PlayFX(this GameObject gameObject)
	{
		foreach (ParticleSystem particleSystem in gameObject.GetComponentsInChildren<ParticleSystem>())
		{
			particleSystem.Play();
		}
	}

	public static void StopFX(this GameObject gameObject, bool resetSubPartickes)
	{
		foreach (ParticleSystem particleSystem in gameObject.GetComponentsInChildren<ParticleSystem>())
		{
			particleSystem.Stop();
			if (resetSubPartickes)
			{
				particleSystem.Clear();
			}
		}
	}

	public static void ResetFX(this GameObject gameObject)
	{
		foreach (ParticleSystem particleSystem in gameObject.GetComponentsInChildren<ParticleSystem>())
		{
			particleSystem.Clear();
			particleSystem.Play();
		}
	}

	// gizmo of the prefab's render bounds placed at position
	public static void Render(this GameObject gameObject, Vector3 position)
	{
		Bounds bounds = BoundsDataManager.MeshRenderBounds(gameObject);
		Gizmos.DrawCube(position + bounds.center, bounds.size);
	}
}
