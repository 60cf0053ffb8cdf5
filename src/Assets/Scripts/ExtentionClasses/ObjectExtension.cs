public static class ObjectExtension
{
	public static bool IsNull(this object obj)
	{
		return obj == null || (obj is UnityEngine.Object && (UnityEngine.Object)obj == null);
	}
}
