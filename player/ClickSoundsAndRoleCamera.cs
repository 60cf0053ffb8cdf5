// The main scene's objects that no area held: the handler of the tk2d buttons' click sounds, and the role camera of
// the hero and gun popups (off until UIManager turns it on for them), which registers itself with UIManager.
using UnityEngine;

public static partial class Program
{
	static void ClickSoundsAndRoleCamera()
	{
		new GameObject("UISoundsHandler").AddComponent<UISoundsHandler>();
		GameObject role = new GameObject("RoleCamera");
		Camera roleCamera = role.AddComponent<Camera>();
		roleCamera.enabled = false;
		Set(role.AddComponent<RoleCameraManager>(), "roleCamera", roleCamera);
	}
}
