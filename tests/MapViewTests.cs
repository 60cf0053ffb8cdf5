using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapViewTests : IDisposable
{
	public void Dispose()
	{
		foreach (MonoBehaviour map in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (map is GUIMapLevelsControllerNew || map is MapCameraRootController || map is MapNodeKeyController) UnityEngine.Object.DestroyImmediate(map.gameObject);
	}

	static UIManager NewMapScreen()
	{
		TestScene.New();
		UIManager.mPreWindowStack.Clear();
		UIManager manager = new GameObject("UIManager").AddComponent<UIManager>();
		HelpPopup map = new GameObject("MapUI").AddComponent<HelpPopup>();
		map.ID = UIScreens.MapUI;
		TestScene.Set(manager, "currentScreen", map);
		return manager;
	}

	static GateTriggerInfo Gate(Transform root, float z, int zone)
	{
		GateTriggerInfo gate = new GameObject("Gate" + zone).AddComponent<GateTriggerInfo>();
		gate.transform.parent = root;
		gate.transform.localPosition = new Vector3(0f, 0f, z);
		TestScene.Set(gate, "currentZone", zone);
		return gate;
	}

	[Fact]
	public void CameraRig_GlidesToTheNode_ScrollLockedTillThere_PassingAGateUpdatesTheZoneKeys_ClampedAtTheBottom()
	{
		NewMapScreen();
		MapCameraRootController rig = null;
		MapScrollView scroll = null;
		EngineHost.Build(() =>
		{
			GUIMapLevelsControllerNew map = new GameObject("Map").AddComponent<GUIMapLevelsControllerNew>();
			scroll = new GameObject("Scroll").AddComponent<MapScrollView>();
			TestScene.Set(map, "mapScroll", scroll);
			TestScene.Set(map, "nodesInfoRoot", new GameObject("NodesInfo").transform);
			rig = new GameObject("CameraRoot").AddComponent<MapCameraRootController>();
			Transform offset = new GameObject("Offset").transform;
			offset.localPosition = new Vector3(0f, 0f, 1f);
			TestScene.Set(rig, "rootLocalPostionChanges", new List<Transform> { offset });
			TestScene.Set(rig, "speedCoof", 10f);
			Transform keys = new GameObject("Keys").transform;
			Gate(keys, -150f, 2);
			Gate(keys, -50f, 1);
			TestScene.Set(rig, "keysRoot", keys);
		});
		EngineHost.RunFrames(1);
		((Action)typeof(GUIMapLevelsControllerNew).GetField("OnMapDecorInitialize", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))();
		List<int> zones = new List<int>();
		Action<int> onKeys = zone => zones.Add(zone);
		NotificationCenter.Add(GUIMapLevelsControllerNew.UPDATE_KEYS_EVENT, onKeys);
		try
		{
			Assert.True(rig.SetNextPosition(-90f, false));
			EngineHost.RunFrames(3);
			Assert.False(scroll.enabled);
			Assert.InRange(rig.transform.localPosition.z, -99f, -1f);
			EngineHost.RunFrames(30);
			Assert.Equal(-100f, rig.transform.localPosition.z, 0);
			Assert.True(scroll.enabled);
			Assert.Equal(new List<int> { 1, 2 }, zones);

			Assert.False(rig.SetNextPosition(-400f, true));
			Assert.Equal(-275f, rig.transform.localPosition.z);
		}
		finally
		{
			NotificationCenter.Remove(GUIMapLevelsControllerNew.UPDATE_KEYS_EVENT, onKeys);
		}
	}

	[Fact]
	public void NodeStars_KeysLightThatManyStars_StarsTurnToTheCameraAndReportAngleAndDistance()
	{
		TestScene.New();
		Sprite on = new Sprite { name = "star_on" };
		Sprite off = new Sprite { name = "star_off" };
		TestScene.Set(ResourcesSpriteManager.Instance, "taskAtlas", new List<Sprite> { on, off });
		GameObject mapObject = new GameObject("Map");
		GUIMapKeysController keyControl = mapObject.AddComponent<GUIMapKeysController>();
		TestScene.Set(keyControl, "mapStarDefault", "star_on");
		TestScene.Set(keyControl, "mapStarDisabled", "star_off");
		mapObject.AddComponent<GUIMapLevelsControllerNew>();
		List<Image> keys = new List<Image>();
		MapNodeKeyController stars = null;
		Transform target = new GameObject("CameraTarget").transform;
		EngineHost.Build(() =>
		{
			stars = new GameObject("Stars").AddComponent<MapNodeKeyController>();
			for (int i = 0; i < 3; i++) keys.Add(new GameObject("Star" + i).AddComponent<Image>());
			TestScene.Set(stars, "keys", keys);
			stars.Target = target;
		});
		List<Vector2> reports = new List<Vector2>();
		stars.selectionLevel += (angle, distance) => reports.Add(new Vector2(angle, distance));

		stars.CurrentKeys = 2;
		Assert.Equal(new[] { on, on, off }, keys.ConvertAll(k => k.sprite).ToArray());

		Action positionChanged = (Action)typeof(GUIMapLevelsControllerNew).GetField("OnMapStuffPositionChange", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		target.position = new Vector3(0f, 10f, -10f);
		positionChanged();
		target.position = new Vector3(0f, 10f, 10f);
		positionChanged();
		Assert.Equal(45f, reports[0].x, 2);
		Assert.Equal(Mathf.Sqrt(200f), reports[0].y, 2);
		Assert.Equal(new Vector2(0f, 1000f), reports[1]);
	}
}
