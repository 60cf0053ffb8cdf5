using System.Collections.Generic;
using UnityEngine;

public class ComponentPrfabsLoad : SingletonMonoBehaviour<ComponentPrfabsLoad>
{
    private readonly Dictionary<UIComponent, GameObject> prefabs = new Dictionary<UIComponent, GameObject>();

    public T Get<T>(UIComponent component, Transform parent) where T : Component
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(component, out prefab) || prefab == null)
        {
            prefab = Resources.Load(component.ToString(), typeof(GameObject)) as GameObject;
            prefabs[component] = prefab;
        }
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Instantiate(prefab);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<T>();
    }
}
