/*
 * Memoises GetComponent lookups per GameObject for two component types and, while the game is
 * running, purges entries whose GameObject key IsNull flags, once every 50 running frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComponentsCache : SingletonMonoBehaviour<ComponentsCache>
{
    private class ComponentCacheTemplate<T>
    {
        private Dictionary<GameObject, T> cacheData = new Dictionary<GameObject, T>();
        private List<GameObject> tempObjectToRemove = new List<GameObject>();

        public T GetComponentOfObject(GameObject curObject)
        {
            T resultValue;

            // A missing component is cached too, so later lookups for that object return the
            // stored result without calling GetComponent again.
            if (!cacheData.TryGetValue(curObject, out resultValue))
            {
                resultValue = curObject.GetComponent<T>();
                cacheData.Add(curObject, resultValue);
            }

            return resultValue;
        }

        public void ClearNulls()
        {
            // Keys are gathered first and removed afterwards because a Dictionary cannot be
            // changed while it is being enumerated.
            tempObjectToRemove.Clear();
            foreach (var item in cacheData)
            {
                if (item.Key.IsNull())
                {
                    tempObjectToRemove.Add(item.Key);
                }
            }

            foreach (var item in tempObjectToRemove)
            {
                cacheData.Remove(item);
            }
            tempObjectToRemove.Clear();
        }
    }

    const int cleanPeriod = 50;
    int stepCounter = 0;

    private ComponentCacheTemplate<TriggerListener> triggerListenerCache = new ComponentCacheTemplate<TriggerListener>();
    private ComponentCacheTemplate<Evasion> evasionCache = new ComponentCacheTemplate<Evasion>();

    public TriggerListener GetTriggerListener(GameObject obj)
    {
        return triggerListenerCache.GetComponentOfObject(obj);
    }

    public Evasion GetEvasion(GameObject obj)
    {
        return evasionCache.GetComponentOfObject(obj);
    }

    // Update is called once per frame
    void Update()
    {
        // Frames outside the running state do not advance the counter.
        if (GameStateMachine.Instance.CurrentState != GameState.IsRunning)
        {
            return;
        }

        stepCounter++;
        // Example: the counter reaches 50 on the 50th running frame, is reset to 0, and both
        // caches are purged.
        if(stepCounter >= cleanPeriod)
        {
            stepCounter = 0;
            triggerListenerCache.ClearNulls();
            evasionCache.ClearNulls();
        }
    }
}
