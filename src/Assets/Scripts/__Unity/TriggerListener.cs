using UnityEngine;

public class TriggerListener : MonoBehaviour
{
    private Collider myCollider;
    private ICollisionHandler handler;
    private int contacts;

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
        // the runner's Bottom and Body enter as one contact
        if (other != null && contacts++ > 0)
        {
            return;
        }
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
        if (other != null && --contacts > 0)
        {
            return;
        }
        if (Handler != null)
        {
            Handler.OnTriggerExited(MyCollider, other);
        }
    }

    private void OnDisable()
    {
        contacts = 0;
    }
}
