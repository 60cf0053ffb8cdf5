using UnityEngine;

public class CachingMonoBehaviour : MonoBehaviour
{
    private Transform cachedTransform;
    private GameObject cachedGameObject;

    public new Transform transform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = base.transform;
            }
            return cachedTransform;
        }
    }

    public new GameObject gameObject
    {
        get
        {
            if (cachedGameObject == null)
            {
                cachedGameObject = base.gameObject;
            }
            return cachedGameObject;
        }
    }
}
