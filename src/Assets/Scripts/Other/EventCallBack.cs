/*
 * Forwards an animation event to the assigned callBack, passing itself, and can stop and rewind
 * its Animation.
 */
using System;
using UnityEngine;

public class EventCallBack : MonoBehaviour {

    [SerializeField] private Animation ami;
    public Action<EventCallBack> callBack;

    /// <summary>
    /// Without a callback the event is ignored.
    /// </summary>
    public void AniEventCallBack()
    {
        if (callBack != null)
        {
            callBack(this);
        }
    }

    internal void StartAni()
    {
        if (ami!=null)
        {
            Debug.LogError("-----------开始动画"+Time.time);
            ami.Stop();
            ami.Rewind();
        }
    }
}
