/*
 * Groups a root object with its epic timer splash for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class EpicTimerInfo
{
    public GameObject root;
    public GUIEpicTimerSplash epicTimerSplash;
}
