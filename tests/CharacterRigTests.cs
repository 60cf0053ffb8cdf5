using UnityEngine;
using Xunit;

public class CharacterRigTests
{
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	[Fact]
	public void Rig_AvatarIsClonedOnceUnderIt_BonesFoundByPathUnderTheAnimator_BehaviourGetsTheControllerAndAnimator()
	{
		TestScene.New();
		CharacterRig rig = null;
		CharacterAvatar avatarTemplate = null;
		CharacterBehaviour behaviourTemplate = null;
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		EngineHost.Build(() =>
		{
			GameObject root = new GameObject("Rig");
			Animator animator = root.AddComponent<Animator>();
			GameObject chest = Child(Child(root, "Hips"), "Chest");
			rig = root.AddComponent<CharacterRig>();
			TestScene.Set(rig, "animator", animator);
			avatarTemplate = new GameObject("BuddyAvatar").AddComponent<CharacterAvatar>();
			avatarTemplate.bones.Add(new BoneTransform { boneType = HumanBodyBones.Hips, bonePath = "Hips" });
			avatarTemplate.bones.Add(new BoneTransform { boneType = HumanBodyBones.Chest, bonePath = "Hips/Chest" });
			TestScene.Set(rig, "avatar", avatarTemplate);
			behaviourTemplate = new GameObject("RunBehaviour").AddComponent<CharacterBehaviour>();
			behaviourTemplate.gameObject.AddComponent<AnimatorEventController>();
			TestScene.Set(behaviourTemplate, "runtimeController", controller);
		});

		CharacterAvatar avatar = rig.Avatar;
		Assert.NotSame(avatarTemplate, avatar);
		Assert.Same(avatar, rig.Avatar);
		Assert.Same(rig.transform, avatar.transform.parent);
		Assert.Equal("BuddyAvatar", avatar.name);
		Assert.Same(rig.Animator, avatar.Skeleton);
		Assert.True(avatar.HasBoneTransform(HumanBodyBones.Chest));
		Assert.False(avatar.HasBoneTransform(HumanBodyBones.Head));
		Assert.Same(rig.transform.Find("Hips/Chest"), avatar.GetBoneTransform(HumanBodyBones.Chest));

		CharacterBehaviour behaviour = rig.AddBehaviour(behaviourTemplate);
		Assert.NotSame(behaviourTemplate, behaviour);
		Assert.Same(behaviour, rig.Behaviour);
		Assert.Same(rig.transform, behaviour.transform.parent);
		Assert.Same(rig, behaviour.Rig);
		Assert.Same(controller, rig.Animator.runtimeAnimatorController);
		Assert.Same(rig.Animator, behaviour.GetComponent<AnimatorEventController>().Animator);
	}
}
