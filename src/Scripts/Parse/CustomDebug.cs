using UnityEngine;

public static class CustomDebug
{
    public static void Log(object message, DebugGroup group = DebugGroup.All)
    {
        Debug.Log("[" + group + "] " + message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
