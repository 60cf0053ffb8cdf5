/*
 * Each frame, records in isRendering whether this object's position projects inside the screen of
 * the map camera fetched in Start. Points exactly on a screen edge count as visible.
 */
using UnityEngine;

public class BecameManager : MonoBehaviour
{
    private Camera camera;
    public bool isRendering = true;
    // Use this for initialization
    void Start()
    {
        camera = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera;
    }
    // Update is called once per frame
    void Update()
    {
        isRendering = GetIsRender();
    }
    private bool GetIsRender()
    {
        // Converting to Vector2 drops the depth, so only the x and y screen coordinates are
        // tested.
        Vector2 screanPoint = camera.WorldToScreenPoint(transform.position);

        if (screanPoint.y < 0 || screanPoint.y > Screen.height)
        {
            return false;
        }

        if (screanPoint.x < 0 || screanPoint.x > Screen.width)
        {
            return false;
        }

        return true;
    }
}
