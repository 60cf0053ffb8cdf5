// The run's part of MainNew: the track (GameManager, the game layer with its chunk spawners), the run's managers and
// holders, the input (TouchManager, the touch button), and what the Actor, its rig and the guns need to run and shoot.
// Its pieces are prefabs under Resources/Prefabs/Level and Prefabs/Run.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
	static void Run()
	{
		Piece("Prefabs/Level/GameLayer");
		Piece("Prefabs/Run/RunManagers");
		Piece("Prefabs/Run/BuddyBot");
		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("TouchManager").AddComponent<TouchManager>();
		GameObject touch = GameObject.Find("UIManager/TouchButton");
		Set(touch.AddComponent<TouchButton>(), "touchButton", touch);

		GunViewController guns = Object.FindObjectOfType<GunViewController>();
		Transform targetLock = guns.transform.Find("TargetLock");
		Set(guns, "targetLockAnimator", targetLock.gameObject.AddComponent<Animator>());
		Set(guns, "obstaclesForTargetLock", new List<ObstacleHitType> { ObstacleHitType.FuelTank, ObstacleHitType.Helicopter, ObstacleHitType.Truck });
		foreach (ShootingGun gun in guns.ShootingGuns)
			if (gun is RifleGun) RunBarrels((RifleGun)gun);
		Set(guns, "SuperGun", guns.GetShootingGunByID(GunID.SuperGun));
		GunBulletControl.OutfitInfoDictionary bullets = new GunBulletControl.OutfitInfoDictionary();
		List<GunBulletControl.OutfirInfoPair> pairs = new List<GunBulletControl.OutfirInfoPair>();
		foreach (GunID id in System.Enum.GetValues(typeof(GunID)))
			pairs.Add(new GunBulletControl.OutfirInfoPair { outfitID = id, outfitBehaviour = Resources.Load<GameObject>("Prefabs/Run/Bullets/" + id + "Bullet") });
		Set(bullets, "pairs", pairs);
		Set(guns.gameObject.AddComponent<GunBulletControl>(), "outfitBehInfoDic", bullets);

		ThirdPersonCameraControl cameraControl = Object.FindObjectOfType<ThirdPersonCameraControl>();
		Transform cameraObject = cameraControl.GetCamera().transform;
		cameraObject.gameObject.AddComponent<CameraMatrixSetter>();
		Set(cameraControl, "cameraViewPortSetter", cameraObject.gameObject.AddComponent<CameraViewPortSetter>());
		Set(cameraControl, "cameraBoundsController", cameraControl.gameObject.AddComponent<CameraBoundsController>());
		GameObject effects = new GameObject("EffectsCamera");
		effects.transform.SetParent(cameraObject, false);
		Camera effectsCamera = effects.AddComponent<Camera>();
		effectsCamera.enabled = false;
		Set(cameraControl, "effectsCamera", effectsCamera);

		// the runner's scene values: lanes, strafe and fall speeds; its speed controller, colliders and collision tracker
		Actor actor = Object.FindObjectOfType<Actor>();
		actor.trackWidth = 2f;
		actor.horizontalSpeed = 20f;
		actor.gravity = 60f;
		actor.forceDownSpeed = 30f;
		Transform runner = Piece("Prefabs/Run/Runner", actor.transform).transform;
		Set(actor, "speedController", runner.GetComponentInChildren<ActorSpeedController>());
		actor.rootColliders = runner.Find("Colliders");
		actor.collisionTracker = runner.GetComponentInChildren<BuddyCollisionTracker>();
		actor.magnet = runner.Find("Magnet");
		Animation moves = actor.GetComponent<Animation>();
		AnimationClip jump = RunClip("Jump", 0.7f);
		jump.SetCurve("", typeof(Actor), "animatedHeightValue", new AnimationCurve(new Keyframe(0f, 0f, 8f, 8f), new Keyframe(0.35f, 1.5f), new Keyframe(0.7f, 0f, -8f, -8f)));
		Set(moves, "clips", new[] { jump });
		// the slide clips lower the runner's colliders under high obstacles
		Animation slide = actor.rootColliders.gameObject.AddComponent<Animation>();
		Set(slide, "clips", new[] { RunSlideClip("Down"), RunSlideClip("Down2") });
		slide.clip = slide["Down"].clip;
		actor.downAnimation = slide;
		CharacterRigController rigs = actor.RigController;
		rigs.OnNewRigCreated += () => rigs.CurrentRig.gameObject.AddComponent<RunnerRigEvents>();
	}

	// a rifle's bullet root with one barrel on the muzzle's line
	static void RunBarrels(RifleGun gun)
	{
		Transform root = new GameObject("BulletsRoot").transform;
		root.SetParent(gun.transform, false);
		Transform barrel = new GameObject("Barrel").transform;
		barrel.SetParent(root, false);
		Set(gun, "bulletsRoot", root);
		Set(gun, "bulletsPositions", new[] { barrel });
	}

	static AnimationClip RunClip(string name, float length)
	{
		return new AnimationClip { name = name, length = length, wrapMode = WrapMode.Once };
	}

	static AnimationClip RunSlideClip(string name)
	{
		AnimationClip clip = RunClip(name, 0.8f);
		clip.SetCurve("", typeof(Transform), "localScale.y", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.1f, 0.4f), new Keyframe(0.7f, 0.4f), new Keyframe(0.8f, 1f)));
		return clip;
	}

}

// Unity sends a clip's events to the scripts on its animator's object. The Actor's run clips play on its rig's animator
// (Actor.Animator), one object below the Actor, so the rig hands the Actor's events on to it.
public class RunnerRigEvents : MonoBehaviour
{
	void RunBegan()
	{
		Actor.Instance.SendMessage("RunBegan");
	}

	// the tutorial's fatality (the rig plays it while IsTutorialActive) ends by winding the runner back to the step
	void ReverseBuddy()
	{
		if (Actor.Instance.Animator.GetBool(Actor.Instance.IsTutorialActiveHash)) TutorialManager.Instance.ReverseBuddy();
	}
}
