// Stand-in for the Unity engine's player loop: the host's part. Not Unity API.
namespace UnityEngine
{
	public static class EngineHost
	{
	}
}
