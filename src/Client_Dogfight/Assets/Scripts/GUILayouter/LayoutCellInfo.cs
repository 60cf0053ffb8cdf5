using UnityEngine;

public class LayoutCellInfo
{
    public Rect cellRect;

    public LayoutCellInfo(Rect cellRect)
    {
        this.cellRect = cellRect;
    }
}
