using UnityEngine;

public static class ScreenDimentions
{
	public static int Width { get { return Screen.width; } }

	public static int Height { get { return Screen.height; } }
}
