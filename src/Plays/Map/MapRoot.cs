/*
 * Invokes OnLoaded subscribers on Awake or OnEnable, then clears the event, so each subscriber
 * must subscribe again to hear a later load.
 */
using System;

public class MapRoot : SingletonMonoBehaviour<MapRoot> 
{
    public static event Action OnLoaded;

    protected override void Awake()
    {
        base.Awake();
        if (OnLoaded != null)
        {
            OnLoaded();
            OnLoaded = null;
        }
    }

    public void OnEnable()
    {
        if (OnLoaded != null)
        {
            OnLoaded();
            OnLoaded = null;
        }
    }
}
