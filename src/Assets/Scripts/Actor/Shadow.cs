using UnityEngine;

public class Shadow : MonoBehaviour
{
    private const float MAX_HEIGHT = 5f;

    public Transform targetBody;
    public bool isHeightChangable = true;
    public Vector3 shadowOffset;

    private Vector3 initialScale;
    private float groundHeight;

    private void Awake()
    {
        initialScale = transform.localScale;
        groundHeight = transform.position.y;
    }

    public void UpdateShadow(bool isOnSlope)
    {
        if (targetBody == null)
        {
            return;
        }

        Vector3 target = targetBody.position;
        if (isHeightChangable)
        {
            GameLayerController layer = GameLayerController.InstanceIfExist;
            groundHeight = isOnSlope || layer == null ? Mathf.Min(target.y, groundHeight) : layer.CurrentGroundHeight;
        }

        transform.position = new Vector3(target.x, groundHeight, target.z) + shadowOffset;
        transform.localScale = initialScale * Mathf.Clamp01(1f - (target.y - groundHeight) / MAX_HEIGHT);
    }
}
