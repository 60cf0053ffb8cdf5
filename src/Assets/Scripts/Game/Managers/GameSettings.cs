using UnityEngine;

public static class GameSettings
{
    // debug switches
    public static bool IsAllNodesOnMapOpened = false;
    public static bool IsOfferTimerDebugEnabled = false;

    public static string BundleVersion { get { return Application.version; } }

    public static string BundleShortVersion { get { return Application.version; } }

    public static bool IsTutorialCompleted { get { return Profile.Instance.IsTutorialCompleted; } }
}
