// Stand-in for UnityEngine.Screen, ScreenOrientation, SleepTimeout and QualitySettings. The screen is a fixed
// 1136x640 landscape display unless the host (or a script) calls SetResolution.
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public sealed class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		static Screen() { EngineHost.OnReset += () => SetResolution(1136, 640, true); }

		public static int width { get; private set; } = 1136;
		public static int height { get; private set; } = 640;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}
}
