using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main scene's parts that no area held, from the start: the buttons' click sounds and the role camera.
public class ClickSoundsAndRoleCameraFromStartTests : IDisposable
{
	public void Dispose()
	{
		EngineHost.Quit();
	}

	static void StartOnMap()
	{
		TestScene.StartOnMap();
		TestScene.Play("frames 5");
	}

	// the player's tap without the frames after it: a click sound's blank clip ends on the next frame
	static void TapNow(string path)
	{
		Assert.True(UIHost.Click(Program.Find(path)));
	}

	[Fact]
	public void ClickSounds_TheMapChallengeButtonAndTheRunPauseButtonClick_TheChallengeButtonsListenerRestsAfterItsTap()
	{
		StartOnMap();
		TapNow("UIManager/MapUI/ChallengeButton");
		Assert.NotNull(GameObject.Find("Audio_ButtonClick"));
		Assert.Equal(GameModeManager.GameMode.endless, GameModeManager.Instance.gameMode);
		Assert.False(Program.Find("UIManager/MapUI/ChallengeButton").GetComponent<UIEventListener>().enabled);
		TestScene.Play("frames 130");
		TestScene.Play("swipe left");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Null(GameObject.Find("Audio_ButtonClick"));

		TapNow("UIManager/GameUI/Pause/PauseButton");
		Assert.NotNull(GameObject.Find("Audio_ButtonClick"));
		TestScene.Play("frames 30");
		Assert.Equal(UIScreens.TaskPausePopup, UIManager.Instance.CurrentScreen.ID);
	}

	[Fact]
	public void RoleCamera_IsUIManagersAndComesOnWithTheBuyHeroPopup()
	{
		StartOnMap();
		Camera role = Program.Find("RoleCamera").GetComponent<Camera>();
		Assert.Same(role, UIManager.Instance.roleCamera);
		Assert.False(role.enabled);
		TestScene.Play("tap UIManager/MapUI/HeroesButton");
		TestScene.Play("tap UIManager/HeroesUI/ScrollRight");
		TestScene.Play("tap UIManager/HeroesUI/ShopButtons/BuyButton");
		Assert.Equal(UIScreens.BuyHeroPopup, UIManager.Instance.CurrentScreen.ID);
		Assert.True(role.enabled);
	}
}
