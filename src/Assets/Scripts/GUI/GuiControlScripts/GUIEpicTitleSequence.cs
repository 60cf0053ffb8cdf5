using System;
using System.Collections;
using UnityEngine;

// An epic title of the game screen (EpicTitlesContainer holds one per EpicTitleId). Play shows the title for its show
// animation and then calls back; Run counts down over the timer splashes, lets the paused run go on
// (GUIEpicSequence.CompleteTimer) and shows the title; Stop and Clean hide it.
public class GUIEpicTitleSequence : GUIEpicSequence
{
    [SerializeField] private EpicTitleInfo title;
    [SerializeField] private EpicTimerInfo[] timers;
    [SerializeField] private float timerStepTime = 1f;

    public override void Run(bool ignoreGameState = false)
    {
        Stop();
        StartCoroutine(Countdown());
    }

    public override void Play(Action onFinished = null, bool forsePlay = false)
    {
        Stop();
        StartCoroutine(ShowTitle(onFinished));
    }

    public override void Stop()
    {
        StopAllCoroutines();
        Clean();
    }

    public override void Clean()
    {
        title.root.SetActive(false);
        foreach (EpicTimerInfo timer in timers)
        {
            timer.epicTimerSplash.StopAnimation();
            timer.root.SetActive(false);
        }
    }

    private IEnumerator Countdown()
    {
        foreach (EpicTimerInfo timer in timers)
        {
            timer.root.SetActive(true);
            timer.epicTimerSplash.RunSplashAnimation();
            yield return new WaitForSeconds(timerStepTime);
            timer.root.SetActive(false);
        }
        CompleteTimer();
        yield return ShowTitle(null);
    }

    private IEnumerator ShowTitle(Action onFinished)
    {
        title.root.SetActive(true);
        title.showAnimation.Play();
        yield return new WaitForSeconds(title.showAnimation.clip.length);
        title.root.SetActive(false);
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
