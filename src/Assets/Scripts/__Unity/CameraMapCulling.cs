/*
 * Culls from the camera position moved by offset, then renders from the unshifted position.
 */
using UnityEngine;

public class CameraMapCulling : MonoBehaviour
{
    public Vector3 offset = Vector3.zero;

    private void OnPreCull()
    {
        transform.position += offset;
    }

    private void OnPreRender()
    {
        transform.position -= offset;
    }

    private void OnPostRender()
    {
    }
}
