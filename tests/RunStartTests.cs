using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunStartTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	[Fact]
	public void TapToStart_UnboughtGunDoesNothing_ShortOfEnergyShowsTheAlert_ElseSpendsItAndRestartsTheRun()
	{
		RunObstaclesTests.Game();
		tk2dUIItem tap = null;
		EnergyAlertPopup alert = null;
		EngineHost.Build(() =>
		{
			new GameObject("Scheduler").AddComponent<Scheduler>();
			new GameObject("FyberManager").AddComponent<FyberManager>();
			new GameObject("EnergyManager").AddComponent<EnergyManager>();
			new GameObject("MayhemMeterManager").AddComponent<MayhemMeterManager>();
			new GameObject("ResurrectionManager").AddComponent<ResurrectionManager>();
			new GameObject("ScreenShotManager").AddComponent<ScreenShotManager>();
			alert = new GameObject("EnergyAlertPopup").AddComponent<EnergyAlertPopup>();
			TestScene.Set(alert, "getButton", new GameObject("Get"));
			TestScene.Set(alert, "closeButton", new GameObject("Close"));
			TestScene.Set(alert, "timetText", new GameObject("Timer").AddComponent<Text>());
			alert.gameObject.SetActive(false);
			TestScene.Get<Dictionary<UIScreens, BaseUI>>(UIManager.Instance, "opendUIMap")[UIScreens.EnergyAlertPopup] = alert;
			GameObject go = new GameObject("TapToStart");
			tap = go.AddComponent<tk2dUIItem>();
			go.AddComponent<TapToStartControl>();
		});
		int resets = 0;
		Action reset = () => resets++;
		GameStateMachine.GameResetEvent += reset;
		GameStateMachine.Instance.CurrentState = GameState.Menu;
		EnergyManager.Instance.ChangeEnergyAmountToValue(3f);
		GunViewController.Instance.CurrentWeapon.InitData();
		tap.SimulateClick();
		EngineHost.RunFrames(2);
		Assert.Equal(3f, EnergyManager.Instance.EnergyAmount);
		Assert.Equal(GameState.Menu, GameStateMachine.Instance.CurrentState);
		GunViewController.Instance.CurrentWeapon.GunPurchased();

		EnergyManager.Instance.ChangeEnergyAmountToValue(0.5f);
		tap.SimulateClick();
		EngineHost.RunFrames(2);
		Assert.True(alert.IsShow);
		Assert.Equal(0.5f, EnergyManager.Instance.EnergyAmount);
		Assert.Equal(GameState.Menu, GameStateMachine.Instance.CurrentState);

		EnergyManager.Instance.ChangeEnergyAmountToValue(3f);
		tap.SimulateClick();
		Assert.Equal(3f - EnergyManager.Instance.EnergyAmountForPlay, EnergyManager.Instance.EnergyAmount);
		EngineHost.RunFrames(2);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.Equal(1, resets);
		Assert.Equal(1f, Actor.Instance.SpeedController.AccelerationMultiplier);
		GameStateMachine.GameResetEvent -= reset;
	}
}
