// Stand-in for the NGUI-style tweens of the game's uGUI port: UITweenPosition (local position), UITweenScale (local
// scale), UITweenRotation (local Euler angles), UITweenColor (the colour of the object's uGUI Graphic) and TweenAlpha
// (the alpha of that colour). Each sets its value to the blend of `from` and `to` at the tween's factor.
using UnityEngine;
using UnityEngine.UI;

public class UITweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
	}
}

public class UITweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.LerpUnclamped(from, to, factor);
	}
}

public class UITweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor));
	}
}

public class UITweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			graphic.color = Color.LerpUnclamped(from, to, factor);
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			Color color = graphic.color;
			color.a = Mathf.LerpUnclamped(from, to, factor);
			graphic.color = color;
		}
	}
}
