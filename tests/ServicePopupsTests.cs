using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicePopupsTests
{
	static InputField Field(string name)
	{
		return new GameObject(name).AddComponent<InputField>();
	}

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

	[Fact]
	public void NickName_RandomButtonPutsTheNameOfARandomRow()
	{
		TestScene.New();
		InputNickNamePopup popup = new GameObject("InputNickNamePopup").AddComponent<InputNickNamePopup>();
		Button random = new GameObject("Random").AddComponent<Button>();
		InputField input = Field("NickName");
		TestScene.Set(popup, "randomButton", random);
		TestScene.Set(popup, "nickNameInput", input);
		TestScene.Set(popup, "nickNameTextAsset", new TextAsset("0,Zero,Brave Fox,x\n1,One,Swift Owl,y\n"));
		EngineHost.RunFrames(1);

		HashSet<string> names = new HashSet<string>();
		for (int i = 0; i < 40; i++)
		{
			UIHost.Click(random);
			names.Add(input.text);
		}
		Assert.Equal(new HashSet<string> { "Brave Fox", "Swift Owl" }, names);
	}
}
