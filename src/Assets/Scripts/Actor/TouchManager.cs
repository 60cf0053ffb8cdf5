using System;
using UnityEngine;

/// <summary>
/// Turns the first finger's touches into touch events and one swipe (up/down/left/right) per touch.
/// </summary>
public class TouchManager : MonoBehaviour
{
    public static event Action<TouchInfo> TouchBeganEvent;
    public static event Action<TouchInfo> TouchMoveEvent;
    public static event Action TouchTapEvent;
    public static event Action MoveUpEvent;
    public static event Action MoveDownEvent;
    public static event Action MoveLeftEvent;
    public static event Action MoveRightEvent;

    [SerializeField]
    private float swipeDistance = 50f;

    private TouchInfo currentTouch;
    private bool isSwiped;

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        switch (touch.phase)
        {
            case TouchPhase.Began:
                currentTouch = new TouchInfo(touch.position);
                isSwiped = false;
                Fire(TouchBeganEvent, currentTouch);
                break;
            case TouchPhase.Moved:
                if (currentTouch == null)
                {
                    break;
                }
                currentTouch.position = touch.position;
                Fire(TouchMoveEvent, currentTouch);
                if (!isSwiped && (currentTouch.position - currentTouch.startPosition).magnitude >= swipeDistance)
                {
                    isSwiped = true;
                    FireSwipe(currentTouch.GetTouchMoveDirection());
                }
                break;
            case TouchPhase.Ended:
                if (currentTouch != null && !isSwiped && TouchTapEvent != null)
                {
                    TouchTapEvent();
                }
                currentTouch = null;
                break;
            case TouchPhase.Canceled:
                currentTouch = null;
                break;
        }
    }

    private static void Fire(Action<TouchInfo> touchEvent, TouchInfo touch)
    {
        if (touchEvent != null)
        {
            touchEvent(touch);
        }
    }

    private static void FireSwipe(TouchInfo.TouchMoveDirection direction)
    {
        Action swipeEvent = null;
        switch (direction)
        {
            case TouchInfo.TouchMoveDirection.UP: swipeEvent = MoveUpEvent; break;
            case TouchInfo.TouchMoveDirection.DOWN: swipeEvent = MoveDownEvent; break;
            case TouchInfo.TouchMoveDirection.LEFT: swipeEvent = MoveLeftEvent; break;
            case TouchInfo.TouchMoveDirection.RIGHT: swipeEvent = MoveRightEvent; break;
        }
        if (swipeEvent != null)
        {
            swipeEvent();
        }
    }
}
