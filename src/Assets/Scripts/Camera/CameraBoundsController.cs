/*
 * Stores top and bottom offsets, and each property setter calls UpdateViewPort right after writing
 * its field, so every change to either offset goes through that one method.
 */
using UnityEngine;

public class CameraBoundsController : MonoBehaviour
{
    private float currentTopOffset;
    private float currentBottomOffset;

    public float CurrentTopOffset
    {
        get { return currentTopOffset; }

        set
        {
            currentTopOffset = value;
            UpdateViewPort();
        }
    }

    public float CurrentBottomOffset
    {
        get { return currentBottomOffset; }
        set
        {
            currentBottomOffset = value;
            UpdateViewPort();
        }
    }

    private void UpdateViewPort()
    {
    }
}
