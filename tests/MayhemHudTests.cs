using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MayhemHudTests
{
	[Fact]
	public void MayhemBar_FollowsTheMeterWhileRunning_OverlayFirstThenTheBar_HiddenAtZero_IconPulsesDuringDash()
	{
		TestScene.New();
		EngineHost.Build(() => new GameObject("GameStateMachine").AddComponent<GameStateMachine>());
		EngineHost.Build(() => new GameObject("MayhemMeterManager").AddComponent<MayhemMeterManager>());
		EngineHost.RunFrames(1);
		GameObject go = new GameObject("Mayhem");
		go.SetActive(false);
		Image bar = new GameObject("Bar").AddComponent<Image>();
		Image overlay = new GameObject("Overlay").AddComponent<Image>();
		MayhemProgressBarUI progress = go.AddComponent<MayhemProgressBarUI>();
		TestScene.Set(progress, "progressBar", bar);
		TestScene.Set(progress, "overlayProgressBar", overlay);
		TestScene.Set(progress, "barDimensions", new Vector2(20f, 200f));
		TestScene.Set(progress, "minYDimension", 10);
		MayhemControl control = go.AddComponent<MayhemControl>();
		TestScene.Set(control, "progressBar", progress);
		TestScene.Set(control, "mayhemColorTween", new GameObject("Colour").AddComponent<UITweenColor>());
		UITweenScale bounce = new GameObject("Icon").AddComponent<UITweenScale>();
		bounce.enabled = false;
		TestScene.Set(control, "iconBounce", bounce);
		go.SetActive(true);
		EngineHost.RunFrames(1);
		Assert.False(bar.gameObject.activeSelf);

		TestScene.Set(MayhemMeterManager.Instance, "mayhemAmount", MayhemMeterManager.Instance.CurrentRunRageValue / 2f);
		EngineHost.RunFrames(2);
		Assert.Equal(0f, progress.Progress);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		EngineHost.RunFrames(2);
		Assert.Equal(0.5f, progress.Progress, 3);
		Assert.True(overlay.gameObject.activeSelf);
		Assert.Equal(100f, overlay.rectTransform.sizeDelta.y, 3);
		Assert.Equal(-144f, overlay.rectTransform.localPosition.y, 3);
		Assert.False(bar.gameObject.activeSelf);
		EngineHost.RunFrames(60);
		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal(100f, bar.rectTransform.sizeDelta.y, 3);

		NotificationCenter.Invoke(Ability.ON_ACTIVATED_KEY + AbilityType.Dash);
		Assert.True(bounce.enabled);
		Assert.Equal(UITweener.Style.PingPong, bounce.style);
		NotificationCenter.Invoke("OnStopped_" + AbilityType.Dash);
		Assert.True(bounce.enabled);
		Assert.Equal(UITweener.Style.Once, bounce.style);
		EngineHost.RunFrames(70);
		Assert.False(bounce.enabled);

		MayhemMeterManager.Instance.RemoveAllMayhemPoints();
		EngineHost.RunFrames(1);
		Assert.Equal(0f, progress.Progress);
		Assert.Equal(10f, bar.rectTransform.sizeDelta.y, 3);
		Assert.Equal(10f, overlay.rectTransform.sizeDelta.y, 3);
		Assert.False(bar.gameObject.activeSelf);
		Assert.False(overlay.gameObject.activeSelf);

		// more than the meter holds fills the bar to the top
		TestScene.Set(MayhemMeterManager.Instance, "mayhemAmount", MayhemMeterManager.Instance.CurrentRunRageValue * 1.5f);
		EngineHost.RunFrames(60);
		Assert.Equal(1f, progress.Progress);
		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal(200f, bar.rectTransform.sizeDelta.y, 3);
	}
}
