// Stand-in for UnityEngine.Gizmos and the immediate-mode GUI (GUI, GUIStyle, GUISkin): nothing is drawn;
// styles keep their settings and a GUI button is never clicked.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class GUIStyle
	{
		public string name = "";
		public float fixedWidth;
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar", fixedWidth = 15f };
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
