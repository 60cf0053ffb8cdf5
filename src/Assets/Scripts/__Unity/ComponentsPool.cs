using System;
using System.Collections.Generic;
using UnityEngine;

public class ComponentsPool : SingletonMonoBehaviour<ComponentsPool>
{
    private readonly Dictionary<Type, Stack<Component>> freeComponents = new Dictionary<Type, Stack<Component>>();

    public T Pop<T>() where T : Component
    {
        Stack<Component> stack;
        if (freeComponents.TryGetValue(typeof(T), out stack))
        {
            while (stack.Count > 0)
            {
                T component = stack.Pop() as T;
                if (component != null)
                {
                    component.transform.parent = null;
                    component.gameObject.SetActive(true);
                    return component;
                }
            }
        }
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public void Push<T>(T component) where T : Component
    {
        Stack<Component> stack;
        if (!freeComponents.TryGetValue(typeof(T), out stack))
        {
            stack = new Stack<Component>();
            freeComponents.Add(typeof(T), stack);
        }
        component.gameObject.SetActive(false);
        component.transform.parent = transform;
        stack.Push(component);
    }
}
