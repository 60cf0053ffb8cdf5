// The run's scene parts for the headstart: the Actor's market cart (its view and rockets) and the full-screen speed effect
// that the headstart cart shows.
using UnityEngine;

public static partial class Program
{
	static void RunParts()
	{
		MarketCart cart = Object.FindObjectOfType<MarketCart>();
		GameObject view = Child(cart.gameObject, "View");
		view.SetActive(false);
		Set(cart, "view", view);
		Set(cart, "marketCartArrows", RunPartsArrows(view, "Arrow"));
		Set(cart, "marketCartEndArrows", RunPartsArrows(view, "EndArrow"));
		FullScreenFXManager fx = Object.FindObjectOfType<FullScreenFXManager>();
		GameObject speed = Child(fx.gameObject, "SpeedFx");
		speed.SetActive(false);
		MeshRenderer speedRenderer = speed.AddComponent<MeshRenderer>();
		speedRenderer.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
		Set(fx, "speedFx", speedRenderer);
	}

	static GameObject[] RunPartsArrows(GameObject view, string name)
	{
		GameObject[] arrows = new GameObject[3];
		for (int i = 0; i < arrows.Length; i++)
		{
			arrows[i] = Child(view, name + (i + 1));
			arrows[i].SetActive(false);
		}
		return arrows;
	}
}
