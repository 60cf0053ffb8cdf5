using UnityEngine;

public class TriggerListener : MonoBehaviour
{
    private Collider myCollider;
    private ICollisionHandler handler;

    private Collider MyCollider
    {
        get
        {
            if (myCollider == null)
            {
                myCollider = GetComponent<Collider>();
            }
            return myCollider;
        }
    }

    private ICollisionHandler Handler
    {
        get
        {
            if (handler == null)
            {
                handler = GetComponentInParent<ICollisionHandler>();
            }
            return handler;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (Handler != null)
        {
            Handler.OnTriggerEntered(MyCollider, other);
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (Handler != null)
        {
            Handler.OnTriggerStayed(MyCollider, other);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (Handler != null)
        {
            Handler.OnTriggerExited(MyCollider, other);
        }
    }
}
