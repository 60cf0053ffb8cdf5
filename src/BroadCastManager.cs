using System;
using UnityEngine;

// Live broadcast through the publisher SDK (SkyNet). SkyNet has no live support here, so a broadcast never starts:
// initialising answers with the state left idle.
public class BroadCastManager : SingletonMonoBehaviour<BroadCastManager>
{
    public static event Action BroadCastStateEvent;
    public static event Action BroadCastStartEvent;

    public BroadCastState CurrentState { get; set; }

    public CameraState CurrentCameraState { get; set; }

    public MicrophoneState CurrentMicrophoneState { get; set; }

    public bool isStartBroadcast
    {
        get { return CurrentState == BroadCastState.startBroadCast || CurrentState == BroadCastState.puaseBroadCast; }
    }

    // the player confirmed the live-broadcast introduction
    public void OnBroadCastStart()
    {
        if (BroadCastStartEvent != null)
        {
            BroadCastStartEvent();
        }
    }

    public void IniteBroadCast()
    {
        if (SkyNet.isSupportLive())
        {
            CurrentState = BroadCastState.startBroadCast;
        }
        else
        {
            Debug.Log("BroadCastManager: live broadcast is not supported");
        }
        FireStateChanged();
    }

    public void PauseBroadcast()
    {
        if (CurrentState == BroadCastState.startBroadCast)
        {
            CurrentState = BroadCastState.puaseBroadCast;
        }
        FireStateChanged();
    }

    public void ResumeBroadcast()
    {
        if (CurrentState == BroadCastState.puaseBroadCast)
        {
            SkyNet.resumeBroadcast();
            CurrentState = BroadCastState.startBroadCast;
        }
        FireStateChanged();
    }

    public void FinishBroadcast()
    {
        if (CurrentState != BroadCastState.idleBroadCast)
        {
            CurrentState = BroadCastState.stopBroadCast;
        }
        FireStateChanged();
    }

    private void FireStateChanged()
    {
        if (BroadCastStateEvent != null)
        {
            BroadCastStateEvent();
        }
    }
}
