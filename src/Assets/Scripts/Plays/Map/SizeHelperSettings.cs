public class SizeHelperSettings : ScriptableSingleton<SizeHelperSettings>
{
	// width of the screen the GUI is laid out for
	public int baseWidth = 640;
}
