using System;
using System.Collections.Generic;

public static class NotificationCenter
{
    private static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public static void Add(string name, Action listener)
    {
        AddDelegate(name, listener);
    }

    public static void Add<T>(string name, Action<T> listener)
    {
        AddDelegate(name, listener);
    }

    public static void Remove(string name, Action listener)
    {
        RemoveDelegate(name, listener);
    }

    public static void Remove<T>(string name, Action<T> listener)
    {
        RemoveDelegate(name, listener);
    }

    public static void Invoke(string name)
    {
        Delegate listener;
        if (listeners.TryGetValue(name, out listener))
        {
            ((Action)listener)();
        }
    }

    public static void Invoke<T>(string name, T value)
    {
        Delegate listener;
        if (listeners.TryGetValue(name, out listener))
        {
            ((Action<T>)listener)(value);
        }
    }

    private static void AddDelegate(string name, Delegate listener)
    {
        Delegate current;
        listeners.TryGetValue(name, out current);
        listeners[name] = Delegate.Combine(current, listener);
    }

    private static void RemoveDelegate(string name, Delegate listener)
    {
        Delegate current;
        if (listeners.TryGetValue(name, out current))
        {
            current = Delegate.Remove(current, listener);
            if (current == null)
            {
                listeners.Remove(name);
            }
            else
            {
                listeners[name] = current;
            }
        }
    }
}
