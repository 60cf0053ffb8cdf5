// Stand-in for 2D Toolkit's tk2dSystem (in the studio's extended copy, with IsRetina): the asset platform in use,
// "1x" unless the host sets another; IsRetina is the double-resolution platform "2x".
public static class tk2dSystem
{
	static string currentPlatform = "1x";

	public static string CurrentPlatform { get { return currentPlatform; } set { currentPlatform = value; } }

	public static bool IsRetina { get { return currentPlatform == "2x"; } }
}
