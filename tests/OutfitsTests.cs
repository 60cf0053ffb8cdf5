using UnityEngine;
using Xunit;

public class OutfitsTests
{
	static BuddyRig NewRig()
	{
		TestScene.New();
		new GameObject("HeroModelManager").AddComponent<HeroModelManager>().ModelShowOnUI = true;
		return new GameObject("BuddyRig").AddComponent<BuddyRig>();
	}

	static T AddOutfit<T>(BuddyRig rig, Outfit.OutfitVisibility visibility, bool withRigidbody = false) where T : Outfit
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(rig.transform, false);
		go.SetActive(false);
		T outfit = go.AddComponent<T>();
		TestScene.Set(outfit, "visibility", visibility);
		TestScene.Set(outfit, "withRigidbody", withRigidbody);
		return outfit;
	}

	[Fact]
	public void RigShowsOutfitsByVisibility_PlainOnesToggleTheirObject_AnimatedOnesTheirViewAndAnimator()
	{
		BuddyRig rig = NewRig();
		OrdinaryOutfit hat = AddOutfit<OrdinaryOutfit>(rig, Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Map);
		AnimatedOutfit cape = AddOutfit<AnimatedOutfit>(rig, Outfit.OutfitVisibility.Shop);
		GameObject view = new GameObject("View");
		view.transform.SetParent(cape.transform, false);
		TestScene.Set(cape, "view", view);
		Animator animator = cape.gameObject.AddComponent<Animator>();
		cape.gameObject.SetActive(true);

		rig.ShowOutfits(Outfit.OutfitVisibility.Game);
		Assert.True(hat.gameObject.activeSelf);
		Assert.False(view.activeSelf);
		Assert.False(animator.enabled);

		rig.ShowOutfits(Outfit.OutfitVisibility.Shop);
		Assert.False(hat.gameObject.activeSelf);
		Assert.True(view.activeSelf);
		Assert.True(animator.enabled);
	}

	[Fact]
	public void PhysicsOutfit_DropsOffAwayFromTheObstacleHit_RaisedBackOnShow()
	{
		BuddyRig rig = NewRig();
		GameObject actorObject = new GameObject("Actor");
		actorObject.SetActive(false);
		Actor actor = actorObject.AddComponent<Actor>();
		TestScene.Set(actor, "instance", actor);
		OrdinaryOutfit helmet = AddOutfit<OrdinaryOutfit>(rig, Outfit.DEFAULT_VISIBILITY, true);
		helmet.gameObject.SetActive(true);
		helmet.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		OutfitWithPhysics physics = helmet.GetComponent<OutfitWithPhysics>();
		Assert.NotNull(physics);
		EngineHost.RunFrames(15);

		LevelComponentObstacle wall = new GameObject("Wall").AddComponent<LevelComponentObstacle>();
		TestScene.Set(wall, "hitType", ObstacleHitType.Wall);
		actor.lastCollided = wall;
		helmet.Drop();
		Assert.Null(helmet.transform.parent);
		Assert.True(TestScene.Get<Vector3>(physics, "mainVelocity").z < 0f);

		helmet.Show();
		Assert.Same(rig.transform, helmet.transform.parent);
		Assert.Equal(Vector3.zero, helmet.transform.localPosition);

		TestScene.Set(wall, "hitType", ObstacleHitType.Strafe);
		helmet.Drop();
		Assert.True(TestScene.Get<Vector3>(physics, "mainVelocity").z > 0f);
	}
}
