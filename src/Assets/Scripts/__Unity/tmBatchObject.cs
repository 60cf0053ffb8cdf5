using UnityEngine;

public class tmBatchObject : MonoBehaviour
{
    [SerializeField]
    private tmBatchingType batchingType = tmBatchingType.Static;

    [SerializeField]
    private tmBatchedInstance batchInstance;

    public tmBatchedInstance BatchInstance
    {
        get { return batchInstance; }
    }

    public tmBatchingType BatchingType
    {
        get { return batchingType; }
        set
        {
            batchingType = value;
            if (value == tmBatchingType.None)
            {
                Unbatch();
            }
        }
    }

    public void Unbatch()
    {
        batchInstance = null;
        Renderer ownRenderer = GetComponent<Renderer>();
        if (ownRenderer != null)
        {
            ownRenderer.enabled = true;
        }
    }
}
