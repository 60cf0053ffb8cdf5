using UnityEngine;

public class PoolableObjectInfo : MonoBehaviour
{
    private const float DISTANCE_BEHIND_CAMERA = 50f;

    public bool checkZ = true;
    public bool isDecorChunk;

    private void Update()
    {
        if (checkZ)
        {
            Camera view = Camera.main;
            if (view != null && transform.position.z + DISTANCE_BEHIND_CAMERA < view.transform.position.z)
            {
                ReturnToPool();
            }
        }
    }

    public void ReturnToPool()
    {
        ObjectPoolHelper.ReturnToPool(gameObject);
    }
}
