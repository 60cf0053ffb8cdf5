using UnityEngine;

// The combined mesh that tmBatchObjects of a chunk were baked into.
public class tmBatchedInstance : MonoBehaviour
{
    private Transform cachedTransform;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }
}
