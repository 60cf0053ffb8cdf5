using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioObject : MonoBehaviour
{
    public string audioID;
    public string category;

    private AudioSource source;
    private bool isPaused;
    private bool isStopping;
    private float timeLeft;

    public AudioSource Source
    {
        get
        {
            if (source == null)
            {
                source = GetComponent<AudioSource>();
            }
            return source;
        }
    }

    public float PlayingTime
    {
        get { return Source.time; }
        set { Source.time = value; }
    }

    public void Play(AudioClip clip, bool loop, bool mute)
    {
        Source.clip = clip;
        Source.loop = loop;
        Source.mute = mute;
        Source.Play();
        timeLeft = clip != null ? clip.length : 0f;
    }

    public bool IsPlaying()
    {
        return Source.isPlaying && !isPaused;
    }

    public bool IsPaused()
    {
        return isPaused;
    }

    public void Pause()
    {
        isPaused = true;
        Source.Pause();
    }

    public void Unpause()
    {
        isPaused = false;
        Source.UnPause();
    }

    public void Stop(float fadeOutTime = 0f)
    {
        if (isStopping)
        {
            return;
        }
        isStopping = true;
        SoundsManager.Remove(this);
        if (fadeOutTime > 0f && gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeOut(fadeOutTime));
        }
        else
        {
            Source.Stop();
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        SoundsManager.Remove(this);
    }

    private IEnumerator FadeOut(float fadeOutTime)
    {
        float startVolume = Source.volume;
        for (float t = 0f; t < fadeOutTime; t += Time.deltaTime)
        {
            Source.volume = startVolume * (1f - t / fadeOutTime);
            yield return null;
        }
        Source.Stop();
        Destroy(gameObject);
    }

    private void Update()
    {
        if (isPaused || isStopping || Source.loop)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            Stop();
        }
    }
}
