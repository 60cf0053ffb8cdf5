// Stand-in for UnityEngine.LayerMask (a bit mask of layers, with the project's layer names).
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the user layers the scripts name.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ARGame" };
		int m_Mask;

		public int value { get => m_Mask; set => m_Mask = value; }
		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

		public static int NameToLayer(string layerName) { int i = string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName); return i; }
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
			return mask;
		}
	}
}
