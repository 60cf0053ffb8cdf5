using System.Reflection;
using UnityEngine;
using Xunit;

public class BuddyBotVisualsTests
{
	static void Fire(string actorEvent)
	{
		((System.Action)typeof(Actor).GetField(actorEvent, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
	}

	[Fact]
	public void BotFadesToTheTransparentShaderOnSlide_EyesHidden_BackAfterTheDelay_JumpRestoresAtOnce()
	{
		TestScene.New();
		EngineHost.Build(() => new GameObject("GameStateMachine").AddComponent<GameStateMachine>());
		EngineHost.RunFrames(1);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		BuddyBotActor bot = new GameObject("BuddyBot").AddComponent<BuddyBotActor>();
		GameObject eyes = new GameObject("Eyes");
		TestScene.Set(bot, "eyes", eyes);
		TestScene.Set(bot, "<IsVisible>k__BackingField", true);
		GameObject go = new GameObject("BotMesh");
		go.SetActive(false);
		SkinnedMeshRenderer mesh = go.AddComponent<SkinnedMeshRenderer>();
		mesh.material = new Material(Shader.Find("Bot/ZWRITE"));
		BotTransparencyComponent fade = go.AddComponent<BotTransparencyComponent>();
		TestScene.Set(fade, "botMeshRenderer", mesh);
		TestScene.Set(fade, "minPropertyValue", 0.3f);
		TestScene.Set(fade, "duration", 0.2f);
		TestScene.Set(fade, "delayBeforeResetProperty", 1f);
		go.SetActive(true);

		Fire("SlideEvent");
		Assert.Equal("Bot/TRANSPARENT", mesh.material.shader.name);
		Assert.False(eyes.activeSelf);
		EngineHost.RunFrames(10);
		Assert.Equal(0.3f, mesh.material.GetFloat("_MainTexTransparency"), 3);
		EngineHost.RunFrames(80);
		Assert.Equal("Bot/ZWRITE", mesh.material.shader.name);
		Assert.True(eyes.activeSelf);
		Assert.Equal(1f, mesh.material.GetFloat("_MainTexTransparency"), 3);

		Fire("SlideEvent");
		EngineHost.RunFrames(3);
		Fire("JumpEvent");
		Assert.Equal("Bot/TRANSPARENT", mesh.material.shader.name);
		EngineHost.RunFrames(35);
		Assert.Equal("Bot/ZWRITE", mesh.material.shader.name);
		Assert.True(eyes.activeSelf);
	}
}
