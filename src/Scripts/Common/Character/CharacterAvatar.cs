/*
 * Maps humanoid bone IDs to transforms inside a rig by resolving each serialized BoneTransform's
 * path against the assigned skeleton's transform.
 */
using UnityEngine;
using System.Collections.Generic;
public class CharacterAvatar : MonoBehaviour
{
		
	private Animator skeleton;

	public List<BoneTransform> bones = new List<BoneTransform>();

	private Dictionary<HumanBodyBones, BoneTransform> boneMap = new Dictionary<HumanBodyBones, BoneTransform>();

	public Animator Skeleton 
	{
		get 
		{ 
			return skeleton; 
		}
		set
		{
			// Re-resolves every bone's path only when a different, non-null animator is assigned.
			if (skeleton != value)
			{
				skeleton = value;
				if (skeleton != null)
				{
					foreach (var bone in bones)
					{
						bone.Animator = skeleton.transform;
					}
				}
			}
		}
	}
	
	void Awake()
	{
		Refresh ();
	}
	/// <summary>
	/// Rebuilds the lookup from bones. A duplicate boneType makes Dictionary.Add throw, and edits
	/// to bones after Awake need another call.
	/// </summary>
	public void Refresh()
	{
		boneMap.Clear ();
		foreach (var bone in bones)
		{
			boneMap.Add(bone.boneType, bone);
		}		
	}
	public bool HasBoneTransform(HumanBodyBones humanBoneId)
	{			
		return boneMap.ContainsKey(humanBoneId);
	}

	public Transform GetBoneTransform(HumanBodyBones humanBoneId)
	{		
		BoneTransform boneTransform;
		// Unmapped IDs return null; a mapped bone whose path did not resolve can also yield null.
		if (!boneMap.TryGetValue(humanBoneId, out boneTransform))
			return null;
		return boneTransform.transform;
	}
}
