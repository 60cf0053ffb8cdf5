using UnityEngine;
using Xunit;
public class T7ScratchTests
{
	[Fact]
	public void Scratch()
	{
		TestScene.New();
		Transform parent = new GameObject("Parent").transform;
		PropsBase a = new GameObject("A").AddComponent<PropsBase>();
		a.transform.parent = parent;
		Object.Destroy(a.gameObject);
		EngineHost.RunFrames(1);
		System.Console.WriteLine("SCRATCH1 " + parent.childCount);
		PropsBase proto = new GameObject("Proto").AddComponent<PropsBase>();
		PropsBase clone = Object.Instantiate(proto);
		clone.transform.parent = parent;
		System.Console.WriteLine("SCRATCH2 " + parent.childCount);
		EngineHost.RunFrames(1);
		System.Console.WriteLine("SCRATCH3 " + parent.childCount);
	}
}
