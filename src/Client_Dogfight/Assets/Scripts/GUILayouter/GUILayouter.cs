using System.Collections.Generic;
using UnityEngine;

public class GUILayouter : GUILayoutCell
{
    public const float DEFAULT_OFFSET = 10f;

    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    [SerializeField]
    private Orientation orientation;

    private Rect? occupiedPixels;

    public Rect? OccupiedPixels
    {
        get { return occupiedPixels; }
        set
        {
            occupiedPixels = value;
            UpdateLayout();
        }
    }

    public void Initialize()
    {
        UpdateLayout();
    }

    public override void ApplyRect(Rect rect)
    {
        base.ApplyRect(rect);
        OccupiedPixels = rect;
    }

    public void UpdateLayout()
    {
        Rect area = occupiedPixels ?? new Rect(0f, 0f, Screen.width, Screen.height);
        bool horizontal = orientation == Orientation.Horizontal;
        float length = horizontal ? area.width : area.height;

        List<GUILayoutCell> cells = new List<GUILayoutCell>();
        float fixedLength = 0f;
        float relativeWeight = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            GUILayoutCell cell = child.GetComponent<GUILayoutCell>();
            if (cell == null || !child.gameObject.activeSelf)
            {
                continue;
            }
            cells.Add(cell);
            if (cell.IsFixed)
            {
                fixedLength += cell.SizeValue;
            }
            else
            {
                relativeWeight += cell.SizeValue;
            }
        }

        float freeLength = Mathf.Max(0f, length - fixedLength);
        float offset = 0f;
        foreach (GUILayoutCell cell in cells)
        {
            float size = cell.IsFixed ? cell.SizeValue : (relativeWeight > 0f ? freeLength * cell.SizeValue / relativeWeight : 0f);
            Vector3 position = cell.transform.localPosition;
            if (horizontal)
            {
                position.x = -length * 0.5f + offset + size * 0.5f;
                position.y = 0f;
            }
            else
            {
                position.x = 0f;
                position.y = length * 0.5f - offset - size * 0.5f;
            }
            cell.transform.localPosition = position;
            offset += size;
            cell.ApplyRect(horizontal ? new Rect(0f, 0f, size, area.height) : new Rect(0f, 0f, area.width, size));
        }
    }
}
