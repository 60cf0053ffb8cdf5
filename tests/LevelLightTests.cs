using UnityEngine;
using Xunit;

public class LevelLightTests
{
	static void AssertNear(Vector3 expected, Vector4 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " != " + actual);
	}

	[Fact]
	public void BakedLight_SendsItsDirectionToShaders_AndFollowsWhenTurned()
	{
		TestScene.New();
		EngineHost.Build(() =>
		{
			GameObject light = new GameObject("BakedLight");
			light.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			light.AddComponent<BakedLight>();
		});
		AssertNear(new Vector3(-1f, 0f, 0f), Shader.GetGlobalVector("_toLightDirection"));
		AssertNear(new Vector3(-1f, 0f, 0f), Shader.GetGlobalVector("_toLightMatrix2"));
		AssertNear(new Vector3(0f, 0f, -1f), Shader.GetGlobalVector("_toLightMatrix0"));

		GameObject.Find("BakedLight").transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		EngineHost.RunFrames(1);
		AssertNear(new Vector3(0f, 1f, 0f), Shader.GetGlobalVector("_toLightDirection"));
		AssertNear(new Vector3(0f, 1f, 0f), Shader.GetGlobalVector("_toLightMatrix2"));
	}
}
