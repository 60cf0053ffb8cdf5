using System;

[Serializable]
public class ScreenCamerasConfig
{
	public UIScreens screen;
	public bool showFxCamera;
	public bool showIngameCamera;
	public bool showResultCamera;
	public bool showMapCamera;
}
