// The run screens' part of MainNew: the run's abilities under AbilityManager (a prefab: a child per ability, named as
// its AbilityType), the result screen's 3D scene conditions under BuddyGameOverRenderControl, the revive's rainbow
// effect, the successful runs that ask for a rating, the pre-game boosters' price keys, the camera's bounds (the
// pre-game screens reset them), UIManager's dark overlay behind the result screen and the camera that takes the
// result screen's picture to share.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	static void RunScreens()
	{
		GameObject abilities = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Abilities/AbilityManager"));
		abilities.name = "AbilityManager";
		foreach (Ability ability in abilities.GetComponentsInChildren<Ability>(true))
			Set(ability, "type", Enum.Parse(typeof(AbilityType), ability.name));
		BuddyGameOverRenderControl resultRender = UnityEngine.Object.FindObjectOfType<BuddyGameOverRenderControl>();
		GameObject conditions = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/ResultScenes/ResultSceneConditions"), resultRender.transform);
		Set(resultRender, "conditions", conditions.GetComponentsInChildren<ResultScenes.ResultSceneShowCondition>());
		Set(new GameObject("RateMeManager").AddComponent<RateMeManager>(), "successfulRunsForShow", new List<int> { 3, 10, 25 });
		FullScreenFXManager fx = UnityEngine.Object.FindObjectOfType<FullScreenFXManager>();
		Set(fx, "rainbowFx", Child(fx.gameObject, "RainbowFx").AddComponent<EffectControl>());
		foreach (BoosterShopItem booster in UnityEngine.Object.FindObjectOfType<BoosterManager>().GetComponentsInChildren<BoosterShopItem>())
			Set(booster, "priceKey", "booster." + booster.name.ToLower());
		ThirdPersonCameraControl camera = UnityEngine.Object.FindObjectOfType<ThirdPersonCameraControl>();
		Set(camera, "cameraBoundsController", camera.gameObject.AddComponent<CameraBoundsController>());
		UIManager ui = UnityEngine.Object.FindObjectOfType<UIManager>();
		ui.excessiveBlack = Child(ui.gameObject, "ExcessiveBlack").AddComponent<ExcessiveBlack>();
		GameObject shot = new GameObject("ScreenShot");
		Camera shotCamera = shot.AddComponent<Camera>();
		shotCamera.targetTexture = new RenderTexture(512, 512, 24);
		ScreenShotCamera shotControl = shot.AddComponent<ScreenShotCamera>();
		Set(shotControl, "m_camera", shotCamera);
		Set(shotControl, "m_background", Child(shot, "Background").AddComponent<RawImage>());
		Set(shotControl, "m_infoText", Child(shot, "Info").AddComponent<Text>());
	}
}
