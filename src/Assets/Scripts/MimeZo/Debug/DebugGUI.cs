// cheat switches of the debug panel
public class DebugGUI : SingletonMonoBehaviour<DebugGUI>
{
	public bool immortal;
	public bool infinityAmmo;
	public bool autoDashDisabled;

	public bool IsShown { get; set; }
}
