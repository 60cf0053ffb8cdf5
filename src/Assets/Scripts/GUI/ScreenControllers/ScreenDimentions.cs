using UnityEngine;

public static class ScreenDimentions
{
	public static float Width { get { return Screen.width; } }

	public static float Height { get { return Screen.height; } }
}
