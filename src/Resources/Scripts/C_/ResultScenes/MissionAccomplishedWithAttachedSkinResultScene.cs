/*
 * Result scene that dresses the character in an extra skin. On Show it rebinds each configured
 * skinned mesh to the character avatar's humanoid bones and then activates the skin object, and
 * Hide deactivates it. Awake calls Hide, so the skin starts inactive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ResultScenes
{
	public class MissionAccomplishedWithAttachedSkinResultScene : BaseResultScene
	{
		[Serializable]
		public class BonesInfo
		{
			/// <summary>
			/// Bone list for one skinned mesh, given in the order the mesh's bones array expects.
			/// </summary>
			public SkinnedMeshRenderer meshRenderer;

			public HumanBodyBones[] bones;
		}

		[Serializable]
		public class BonesIndex
		{
			public int index;
			
			public HumanBodyBones bone;
		}

		#region Fields

		[SerializeField]
		BonesInfo[] attachmentInfo;

		[SerializeField]
		GameObject skin;

		bool isSkinActivated;

		#endregion


		#region Properties

		bool IsSkinActivated
		{
			get
			{
				return isSkinActivated;
			}
			set
			{
				isSkinActivated = value;
				skin.SetActive(value);
			}
		}

		#endregion


		#region Base implementation

		protected override void Awake()
		{
			Hide();
		}

		public override void Show()
		{
			base.Show();

			ApplyBonesToMeshes(attachmentInfo);
			IsSkinActivated = true;
		}

		public override void Hide()
		{
			base.Hide ();

			IsSkinActivated = false;
		}

		#endregion

		/// <summary>
		/// Replaces each renderer's bones array with avatar bone transforms in the listed order;
		/// Animator.GetBoneTransform yields null for bones the avatar does not map.
		/// </summary>
		void ApplyBonesToMeshes(BonesInfo[] bonesInfo)
		{
			foreach (BonesInfo boneInfo in bonesInfo)
			{
				List<Transform> bonesTransform = new List<Transform>();
				foreach (HumanBodyBones bone in boneInfo.bones)
				{
					bonesTransform.Add(character.Avatar.GetBoneTransform(bone));
				}

				boneInfo.meshRenderer.bones = bonesTransform.ToArray();
			}
		}
	}
}
