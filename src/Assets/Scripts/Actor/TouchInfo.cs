using UnityEngine;

public class TouchInfo
{
    public enum TouchMoveDirection
    {
        NONE,
        LEFT,
        RIGHT,
        UP,
        DOWN
    }

    public Vector2 startPosition;
    public Vector2 position;

    public TouchInfo(Vector2 startPosition)
    {
        this.startPosition = startPosition;
        position = startPosition;
    }

    public TouchMoveDirection GetTouchMoveDirection()
    {
        Vector2 delta = position - startPosition;
        if (delta == Vector2.zero)
        {
            return TouchMoveDirection.NONE;
        }
        if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
        {
            return delta.x < 0f ? TouchMoveDirection.LEFT : TouchMoveDirection.RIGHT;
        }
        return delta.y < 0f ? TouchMoveDirection.DOWN : TouchMoveDirection.UP;
    }
}
