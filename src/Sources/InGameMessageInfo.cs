/*
 * Base for in-game messages. It holds the message type and the position tween used by the
 * controller, plus a shown flag; setting that flag to false calls OnDestroyMessage.
 */
using System;
using UnityEngine;

public class InGameMessageInfo : MonoBehaviour
{
    [SerializeField]
    private InGameMessageType messageType;
    [SerializeField]
    private UITweenPosition messageTween;

    private bool isShown;

    public bool IsShown
    {
        get
        {
            return isShown;
        }
        set
        {
            isShown = value;
            if(!isShown && OnDestroyMessage != null)
            {
                OnDestroyMessage();
            }
        }
    }
    public Action OnDestroyMessage;


    public InGameMessageType MessageType
    {
        get
        {
            return messageType;
        }
    }

    public UITweenPosition MessageTween
    {
        get
        {
            return messageTween;
        }
    }

    /// <summary>
    /// Ten seconds after Start the message clears its shown flag; disabling the message cancels
    /// that pending call.
    /// </summary>
    void Start()
    {
        Invoke("CloseSelf", 10);
    }

    private void OnDisable()
    {
        CancelInvoke("CloseSelf");
    }

    void CloseSelf()
    {
        IsShown = false;
    }
}
