using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PopupsAndLevelPartsTests
{
	[Fact]
	public void Popup_ShowBlocksTouchesAndTellsItsListeners_CloseHidesIt_InARunItWaits()
	{
		TestScene.NewUIManager();
		GUIPopup popup = null;
		tk2dUIItem close = null;
		GameObject blocker = null;
		EngineHost.Build(() =>
		{
			SRPopupTouchBlocker touch = new GameObject("SRPopupTouchBlocker").AddComponent<SRPopupTouchBlocker>();
			blocker = new GameObject("Blocker");
			TestScene.Set(touch, "blocker", blocker);
			popup = new GameObject("Popup").AddComponent<GUIPopup>();
			close = new GameObject("Close").AddComponent<tk2dUIItem>();
			close.transform.parent = popup.transform;
			TestScene.Set(popup, "closeButton", close);
			TweenScale tween = popup.gameObject.AddComponent<TweenScale>();
			tween.duration = 0.3f;
			tween.enabled = false;
			popup.gameObject.SetActive(false);
		});
		List<string> told = new List<string>();
		System.Action<GUIPopup> willShow = p => told.Add("show " + p.name);
		System.Action<GUIPopup> wasHidden = p => told.Add("hide " + p.name);
		GUIPopup.OnPopupWillShow += willShow;
		GUIPopup.OnPopupWasHide += wasHidden;
		try
		{
			popup.Show();
			Assert.True(popup.gameObject.activeSelf);
			Assert.True(blocker.activeSelf);
			EngineHost.RunFrames(15);
			Assert.False(blocker.activeSelf);
			Assert.Equal(new[] { "show Popup" }, told);

			close.SimulateClick();
			Assert.True(blocker.activeSelf);
			EngineHost.RunFrames(15);
			Assert.False(popup.gameObject.activeSelf);
			Assert.False(blocker.activeSelf);
			Assert.Equal(new[] { "show Popup", "hide Popup" }, told);

			GameStateMachine.Instance.CurrentState = GameState.IsRunning;
			popup.Show();
			Assert.True(popup.NeedShow);
			Assert.False(popup.gameObject.activeSelf);
			Assert.Equal(2, told.Count);
		}
		finally
		{
			GUIPopup.OnPopupWillShow -= willShow;
			GUIPopup.OnPopupWasHide -= wasHidden;
		}
	}

	[Fact]
	public void Letter_LoadsItsUpperCaseCubeUnderTheRoot_ANewLetterReplacesIt()
	{
		TestScene.New();
		Letter letter = null;
		Transform root = null;
		EngineHost.Build(() =>
		{
			letter = new GameObject("Letter").AddComponent<Letter>();
			root = new GameObject("CubeRoot").transform;
			root.parent = letter.transform;
			TestScene.Set(letter, "cubeRoot", root);
		});
		int loaded = 0;

		letter.GenerateCharacterWithMaterial('r', null, () => loaded++);
		EngineHost.RunFrames(1);
		Assert.Equal(1, loaded);
		Assert.Equal('r', letter.Character);
		Assert.Same(root, letter.View.transform.parent);
		Assert.StartsWith("BabyCube_R", letter.View.name);

		letter.GenerateCharacterWithMaterial('b', null, () => loaded++);
		EngineHost.RunFrames(2);
		Assert.Equal(2, loaded);
		Assert.Equal(1, root.childCount);
		Assert.StartsWith("BabyCube_B", root.GetChild(0).name);
	}

	[Fact]
	public void DontDestroy_KeepsItsObjectThroughASceneLoad()
	{
		TestScene.New();
		EngineHost.RegisterScene("PopupsAndLevelPartsTests.Boot", () =>
		{
			new GameObject("Managers").AddComponent<DontDestroy>();
			new GameObject("SplashOnly");
		});
		EngineHost.RegisterScene("PopupsAndLevelPartsTests.Main", () => { });

		EngineHost.LoadScene("PopupsAndLevelPartsTests.Boot");
		EngineHost.RunFrames(1);
		EngineHost.LoadScene("PopupsAndLevelPartsTests.Main");
		EngineHost.RunFrames(1);

		Assert.NotNull(GameObject.Find("Managers"));
		Assert.Null(GameObject.Find("SplashOnly"));
	}
}
