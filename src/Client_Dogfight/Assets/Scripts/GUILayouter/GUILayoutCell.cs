using UnityEngine;

public class GUILayoutCell : MonoBehaviour
{
    public enum SizeType
    {
        Relative,
        Fixed
    }

    [SerializeField]
    private SizeType sizeType = SizeType.Relative;

    [SerializeField]
    private float sizeValue = 1f;

    private Rect recievedRect;

    public float SizeValue
    {
        get { return sizeValue; }
        set { sizeValue = value; }
    }

    public float FixedSizeValue
    {
        get { return IsFixed ? sizeValue : 0f; }
        set
        {
            sizeType = SizeType.Fixed;
            sizeValue = value;
        }
    }

    public bool IsFixed
    {
        get { return sizeType == SizeType.Fixed; }
    }

    public Rect RecievedRect
    {
        get { return recievedRect; }
    }

    public virtual void ApplyRect(Rect rect)
    {
        recievedRect = rect;
        LayoutCellInfo info = new LayoutCellInfo(rect);
        foreach (ILayoutCellHandler handler in GetComponents<ILayoutCellHandler>())
        {
            handler.RepositionForCell(info);
        }
    }
}
