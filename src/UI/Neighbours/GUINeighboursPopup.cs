/*
 * Popup that gives callers its serialized neighbours list control.
 */
using UnityEngine;

public class GUINeighboursPopup : GUIPopup
{
    [SerializeField]
    private GUINeighboursControl neighboursControl;

    public GUINeighboursControl NeighboursControl
    {
        get
        {
            return neighboursControl;
        }
    }
}
