using System.Collections.Generic;
using UnityEngine;

public class TriggerListener : MonoBehaviour
{
    private Collider myCollider;
    private ICollisionHandler handler;
    private readonly List<Rigidbody> bodiesInside = new List<Rigidbody>();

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
        // the colliders of one body (the runner's Bottom and Body) enter as one contact
        if (other != null)
        {
            Rigidbody body = other.GetComponentInParent<Rigidbody>();
            bool inside = bodiesInside.Contains(body);
            bodiesInside.Add(body);
            if (inside)
            {
                return;
            }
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
        if (other != null)
        {
            Rigidbody body = other.GetComponentInParent<Rigidbody>();
            bodiesInside.Remove(body);
            if (bodiesInside.Contains(body))
            {
                return;
            }
        }
        if (Handler != null)
        {
            Handler.OnTriggerExited(MyCollider, other);
        }
    }

    private void OnDisable()
    {
        bodiesInside.Clear();
    }
}
