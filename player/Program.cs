// The start: plays the engine's part. Builds the splash scene's root objects, runs frames,
// and builds MainNew when the game loads it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Program
{
	public static int Main(string[] args)
	{
		bool open = Start(900);
		Console.WriteLine(open ? "player: first screen open: " + UIManager.Instance.CurrentScreen.ID : "player: no screen opened");
		if (open && Console.IsInputRedirected)
		{
			string line;
			while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
				Console.WriteLine(Command(line));
		}
		EngineHost.Quit();
		return open ? 0 : 1;
	}

	// the splash scene is the first in the build. Its NewSplashLoader (needshowNextScene off) loads no scene: it waits
	// for MainNew's textures, fades out and raises SplashIntroFadeOut, on which UIManager opens the first screen; so
	// MainNew, the next scene in the build, is loaded under the splash, as the engine would; as the splash fades out, the
	// loaded scene's objects hear the game's "OnSceneLoaded"
	public static bool Start(int maxFrames)
	{
		EngineHost.RegisterScene("SplashScene", SplashScene);
		EngineHost.RegisterScene("MainNew", MainNew);
		bool fadedOut = false;
		Action onFadeOut = () => { fadedOut = true; Debug.Log("player: splash faded out"); SceneLoaded(); };
		NewSplashLoader.SplashIntroFadeOut += onFadeOut;
		EngineHost.LoadScene("SplashScene");
		SceneManager.LoadScene("MainNew", LoadSceneMode.Additive);
		bool open = EngineHost.RunUntil(() => fadedOut && UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.IsShow, maxFrames);
		// the screen's scripts start on the next frame, before a player can touch it
		EngineHost.Frame();
		NewSplashLoader.SplashIntroFadeOut -= onFadeOut;
		return open;
	}

	static void SplashScene()
	{
		new GameObject("HouseKeeper").AddComponent<HouseKeeper>();
		GameObject splash = new GameObject("NewSplashLoader");
		splash.AddComponent<Image>();
		splash.AddComponent<UITweenColor>();
		splash.AddComponent<NewSplashLoader>();
	}

	// the camera rig before UIManager: it hears the fade-out while the first launch is not yet Started
	static void MainNew()
	{
		GameObject rig = new GameObject("ThirdPersonCamera");
		rig.AddComponent<Animator>();
		ThirdPersonCameraControl cameraControl = rig.AddComponent<ThirdPersonCameraControl>();
		GameObject cameraParent = Child(rig, "CameraParent");
		GameObject camera = Child(cameraParent, "Camera");
		Set(cameraControl, "cameraParentTransform", cameraParent.transform);
		Set(cameraControl, "cameraTransform", camera.transform);
		Set(cameraControl, "cam", camera.AddComponent<Camera>());
		camera.AddComponent<AudioListener>();
		Set(cameraControl, "aimTransform", Child(rig, "Aim").transform);
		Set(cameraControl, "gyroControl", rig.AddComponent<GyroController>());
		Set(cameraControl, "minFollowSpeed", 10f);
		Set(cameraControl, "maxFollowSpeed", 30f);
		Set(cameraControl, "smoothCoef", 0.15f);
		GameObject ui = new GameObject("UIManager");
		ui.AddComponent<RectTransform>();
		UIManager manager = ui.AddComponent<UIManager>();
		Set(manager, "uiCamera", Child(ui, "UICamera").AddComponent<Camera>());
		Set(manager, "touchButton", Child(ui, "TouchButton"));
		manager.lockPlanel = Child(ui, "LockPanel");
		Set(manager, "cameraConfigs", new List<ScreenCamerasConfig>());
		GameObject bar = Child(ui, "NavigationBar");
		bar.SetActive(false);
		NavigationBarManager navigation = bar.AddComponent<NavigationBarManager>();
		navigation.title = Child(bar, "Title").AddComponent<Text>();
		navigation.upBackButton = Child(bar, "BackButton");
		manager.navigationBar = navigation;
		new GameObject("GameStateMachine").AddComponent<GameStateMachine>();
		new GameObject("Profile").AddComponent<Profile>();
		Set(new GameObject("FullScreenFXManager").AddComponent<FullScreenFXManager>(), "renderCamera", new GameObject("FXCamera").AddComponent<Camera>());
		Data();
		GameObject boosters = new GameObject("BoosterManager");
		boosters.AddComponent<BoosterManager>();
		foreach (BoosterType type in new[] { BoosterType.Headstart, BoosterType.BonusMultiplier, BoosterType.AmmoBonus, BoosterType.BaseMultiplier, BoosterType.Energy })
			Set(Child(boosters, type.ToString()).AddComponent<BoosterShopItem>(), "boosterType", type);
		GunViewController guns = new GameObject("GunViewController").AddComponent<GunViewController>();
		RifleGun buddyGun = Child(guns.gameObject, "BuddyGun").AddComponent<RifleGun>();
		Set(buddyGun, "gunParamsKey", "BuddyGun");
		Set(guns, "shootingGuns", new ShootingGun[] { buddyGun });
		Set(guns, "targetLock", Child(guns.gameObject, "TargetLock").transform);
		Set(guns, "shootingController", guns.gameObject.AddComponent<ShootingController>());
		BuddyGameOverRenderControl resultRender = new GameObject("BuddyGameOverRenderControl").AddComponent<BuddyGameOverRenderControl>();
		resultRender.renderCamera = new GameObject("ResultCamera").AddComponent<Camera>();
		DecorChunksScroller scroller = Child(resultRender.gameObject, "DecorChunksScroller").AddComponent<DecorChunksScroller>();
		Set(scroller, "amountOfChunks", 3);
		Set(scroller, "scrollSpeed", 4f);
		Set(resultRender, "chunksScroller", scroller);
		GameObject logo = Child(new GameObject("SuperRunLogoRoot"), "SuperRunLogo");
		Material logoMaterial = new Material(Shader.Find("Unlit/Transparent"));
		logo.AddComponent<MeshRenderer>().sharedMaterial = logoMaterial;
		Set(logo.AddComponent<SuperRunLogo>(), "material", logoMaterial);
		GameObject intro = new GameObject("Intro");
		Intro introControl = intro.AddComponent<Intro>();
		GunBuyEffectControl gunBuyEffect = Child(intro, "GunBuyEffect").AddComponent<GunBuyEffectControl>();
		Set(gunBuyEffect, "particleEffects", new ParticleSystem[0]);
		Set(gunBuyEffect, "animatiors", new Animator[0]);
		GameObject gunBuyEffectRoot = Child(gunBuyEffect.gameObject, "Root");
		gunBuyEffectRoot.SetActive(false);
		Set(gunBuyEffect, "root", gunBuyEffectRoot);
		Set(gunBuyEffect, "lifeTime", 2f);
		Set(introControl, "gunBuyEffect", gunBuyEffect);
		Set(introControl, "root", Child(intro, "Root"));
		GameObject outfits = new GameObject("OutfitViewController");
		HeroOutfit buddyOutfit = Child(outfits, "BuddyGun").AddComponent<HeroOutfit>();
		Set(buddyOutfit, "heroParamsKey", "BuddyGun");
		Set(outfits.AddComponent<OutfitViewController>(), "heroOutfits", new[] { buddyOutfit });
		new GameObject("HeroModelManager").AddComponent<HeroModelManager>();
		GameObject actorObject = new GameObject("Actor");
		actorObject.SetActive(false);
		Actor actor = actorObject.AddComponent<Actor>();
		CharacterRigController rigs = Child(actorObject, "Rig").AddComponent<CharacterRigController>();
		Set(rigs, "outfitCreator", Resources.Load<BuddyOutfitCreator>("Prefabs/Buddies/BuddyOutfits"));
		Set(rigs, "rigRoot", rigs.transform);
		Set(actor, "rigController", rigs);
		Set(actor, "gunsCreator", Resources.Load<BuddyGunCreator>("Prefabs/Buddies/BuddyGuns"));
		Set(actor, "slowMotion", actorObject.AddComponent<SlowMotion>());
		actor.switchCharactersRoot = Child(actorObject, "SwitchCharacters");
		MarketCart cart = Child(actorObject, "MarketCart").AddComponent<MarketCart>();
		Set(cart, "marketCartAnimator", cart.gameObject.AddComponent<Animator>());
		Set(actor, "marketCart", cart);
		actor.downAnimation = actorObject.AddComponent<Animation>();
		actor.shadow = Child(actorObject, "Shadow").AddComponent<Shadow>();
		actorObject.SetActive(true);
		MapScreens();
		ArGame(manager);
		RunScreens();
		Map(manager, introControl);
		Shop();
		Run();
		FirstLaunch();
		ClickSoundsAndRoleCamera();
		RunParts();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// a scene piece kept as a prefab, named as the scene names it
	static GameObject Piece(string path, Transform parent = null)
	{
		GameObject template = Resources.Load<GameObject>(path);
		GameObject go = UnityEngine.Object.Instantiate(template, parent);
		go.name = template.name;
		return go;
	}

	static T Get<T>(object target, string field)
	{
		Type type = target.GetType();
		while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
			type = type.BaseType;
		return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	// a serialized field, as the scene file sets it
	static void Set(object target, string field, object value)
	{
		Type type = target.GetType();
		while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
			type = type.BaseType;
		type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
