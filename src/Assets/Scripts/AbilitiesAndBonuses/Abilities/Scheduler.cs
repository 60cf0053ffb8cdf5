using System;
using System.Collections.Generic;
using UnityEngine;

public class Scheduler : SingletonMonoBehaviour<Scheduler>
{
    private class ScheduledMethod
    {
        public object Target;
        public Action Method;
        public float TimeLeft;
        public bool IsPaused;
    }

    private List<ScheduledMethod> methods = new List<ScheduledMethod>();

    public void CallMethodWithDelay(object target, Action method, float delay)
    {
        methods.Add(new ScheduledMethod { Target = target, Method = method, TimeLeft = delay });
    }

    public void UnscheduleMethod(object target, Action method)
    {
        methods.RemoveAll(m => m.Target == target && m.Method == method);
    }

    public void UnscheduleAllMethodForTarget(object target)
    {
        methods.RemoveAll(m => m.Target == target);
    }

    public void PauseAllMethodForTarget(object target)
    {
        SetPaused(target, true);
    }

    public void UnpauseAllMethodForTarget(object target)
    {
        SetPaused(target, false);
    }

    private void SetPaused(object target, bool isPaused)
    {
        foreach (ScheduledMethod method in methods)
        {
            if (method.Target == target)
            {
                method.IsPaused = isPaused;
            }
        }
    }

    private void Update()
    {
        List<ScheduledMethod> ready = null;
        for (int i = methods.Count - 1; i >= 0; i--)
        {
            ScheduledMethod method = methods[i];
            UnityEngine.Object unityTarget = method.Target as UnityEngine.Object;
            if (method.Target is UnityEngine.Object && unityTarget == null)
            {
                methods.RemoveAt(i);
                continue;
            }
            if (method.IsPaused)
            {
                continue;
            }
            method.TimeLeft -= Time.deltaTime;
            if (method.TimeLeft <= 0f)
            {
                methods.RemoveAt(i);
                if (ready == null)
                {
                    ready = new List<ScheduledMethod>();
                }
                ready.Insert(0, method);
            }
        }
        if (ready != null)
        {
            foreach (ScheduledMethod method in ready)
            {
                method.Method();
            }
        }
    }
}
