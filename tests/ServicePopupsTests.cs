using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicePopupsTests
{
	[Fact]
	public void EnergyRefill_ClosingTheFirstAlertStepsTheState_ThenItCountsRunsToThree()
	{
		UIManager manager = TestScene.NewUIManager();
		EnergyRefillPopup popup = new GameObject("EnergyRefillPopup").AddComponent<EnergyRefillPopup>();
		GameObject close = new GameObject("Close");
		TestScene.Set(popup, "getButton", new GameObject("Get"));
		TestScene.Set(popup, "showVideoButton", new GameObject("Video"));
		TestScene.Set(popup, "closeButton", close);
		EngineHost.RunFrames(1);
		popup.Open();
		UIHost.Click(close);
		Assert.False(popup.IsShow);
		Assert.Equal(EnergyRefillStates.FirstEnergyAlertShowed, EnergyRefillPopup.CurrentState);

		EnergyRefillPopup.CheckEnergyState();
		Assert.Equal(EnergyRefillStates.NotEnoughForPlayFirst, EnergyRefillPopup.CurrentState);
		for (int i = 0; i < 4; i++) EnergyRefillPopup.IncreaseRunsForRefill();
		Assert.Equal(EnergyRefillStates.NotEnoughForPlayFirst, EnergyRefillPopup.CurrentState);
		Assert.Equal(4, EnergyRefillPopup.RunsAfterRefill);
		EnergyRefillPopup.IncreaseRunsForRefill();
		Assert.Equal(EnergyRefillStates.ThreeRuns, EnergyRefillPopup.CurrentState);
		Assert.Equal(0, EnergyRefillPopup.RunsAfterRefill);
		EnergyRefillPopup.IncreaseRunsForRefill();
		Assert.Equal(0, EnergyRefillPopup.RunsAfterRefill);

		EnergyRefillPopup.CheckEnergyState();
		Assert.Equal(EnergyRefillStates.NotEnoughForPlaySecond, EnergyRefillPopup.CurrentState);
		popup.Open();
		UIHost.Click(close);
		Assert.Equal(EnergyRefillStates.FirstEnergyAlertShowed, EnergyRefillPopup.CurrentState);
	}
}
