using UnityEngine;

public class BuddyCollisionTracker : MonoBehaviour
{
    [SerializeField]
    private Transform bottomPoint;
    [SerializeField]
    private Transform topPoint;
    [SerializeField]
    private float radius = 0.4f;

    public Transform BottomPoint { get { return bottomPoint; } }

    public Transform TopPoint { get { return topPoint; } }

    public float Radius { get { return radius; } }

    public bool IsTenkAblilityEnabled { get; set; }

    // a moving obstacle may pass through the buddy within one step: check the swept volume of its collider
    public void CheckDynamicObstacle(Collider obstacleCollider, float deltaZ)
    {
        if (obstacleCollider == null || !obstacleCollider.enabled)
        {
            return;
        }

        Bounds swept = obstacleCollider.bounds;
        swept.Encapsulate(swept.center + Vector3.back * deltaZ);

        Bounds buddy = new Bounds(bottomPoint.position, Vector3.one * radius * 2f);
        buddy.Encapsulate(new Bounds(topPoint.position, Vector3.one * radius * 2f));

        if (swept.Intersects(buddy))
        {
            TriggerListener listener = obstacleCollider.GetComponent<TriggerListener>();
            if (listener != null)
            {
                listener.OnTriggerEnter(null);
            }
        }
    }
}
