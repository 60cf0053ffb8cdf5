using System;
using UnityEngine;

/// <summary>
/// The headstart booster: when it is switched on, a run starts with a dash of its boost value in seconds.
/// </summary>
public class HeadstartPowerup : SingletonMonoBehaviour<HeadstartPowerup>
{
    public static event Action HeadStartStart;
    public static event Action HeadStartBeforeEnd;
    public static event Action HeadStartEnd;

    [SerializeField]
    private float beforeEndTime = 1f;

    private float timeLeft;
    private bool isRunning;
    private bool isBeforeEndFired;

    private void OnEnable()
    {
        Actor.RunStartedEvent += Actor_RunStartedEvent;
    }

    private void OnDisable()
    {
        Actor.RunStartedEvent -= Actor_RunStartedEvent;
    }

    private void Actor_RunStartedEvent()
    {
        if (SingletonMonoBehaviour<BoosterManager>.Instance.IsBoosterActive(BoosterType.Headstart))
        {
            TimerStart(SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Headstart).CurrentBoostValue);
        }
    }

    private void Update()
    {
        if (!isRunning || GameStateMachine.Instance.CurrentState != GameState.IsRunning)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (!isBeforeEndFired && timeLeft <= beforeEndTime)
        {
            isBeforeEndFired = true;
            if (HeadStartBeforeEnd != null)
            {
                HeadStartBeforeEnd();
            }
        }
        if (timeLeft <= 0f)
        {
            TimerStop();
        }
    }

    private void TimerStart(float duration)
    {
        timeLeft = duration;
        isRunning = true;
        isBeforeEndFired = false;
        if (HeadStartStart != null)
        {
            HeadStartStart();
        }
    }

    public void TimerStop()
    {
        if (!isRunning)
        {
            return;
        }

        isRunning = false;
        if (HeadStartEnd != null)
        {
            HeadStartEnd();
        }
    }
}
