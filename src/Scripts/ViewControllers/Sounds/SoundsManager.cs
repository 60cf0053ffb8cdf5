using System.Collections.Generic;
using UnityEngine;

public static class SoundsManager
{
    public const string SOUNDS_PATH = "Sounds/";
    public const string SFX_CATEGORY = "SFX";
    public const string MUSIC_CATEGORY = "Music";
    private const string LOOP_SUFFIX = "Loop";

    private static readonly List<AudioObject> playingObjects = new List<AudioObject>();
    private static AudioObject currentMusic;
    private static bool isMuted;

    public static bool IsMuted
    {
        get { return isMuted; }
        set
        {
            isMuted = value;
            foreach (AudioObject audioObject in playingObjects)
            {
                audioObject.Source.mute = value;
            }
        }
    }

    public static AudioObject Play(string audioID)
    {
        return Play(audioID, SFX_CATEGORY, null, Vector3.zero);
    }

    public static AudioObject Play(string audioID, Transform parent)
    {
        return Play(audioID, SFX_CATEGORY, parent, Vector3.zero);
    }

    public static AudioObject Play(string audioID, Vector3 worldPosition)
    {
        return Play(audioID, SFX_CATEGORY, null, worldPosition);
    }

    public static AudioObject Play(string audioID, string category, Transform parent, Vector3 worldPosition)
    {
        if (string.IsNullOrEmpty(audioID) || (category != MUSIC_CATEGORY && !MusicManager.IsSoundsOn))
        {
            return null;
        }

        playingObjects.RemoveAll(x => x == null);
        AudioClip clip = Resources.Load<AudioClip>(SOUNDS_PATH + audioID);
        GameObject go = new GameObject("Audio_" + audioID);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        else
        {
            go.transform.position = worldPosition;
        }

        go.AddComponent<AudioSource>();
        AudioObject audioObject = go.AddComponent<AudioObject>();
        audioObject.audioID = audioID;
        audioObject.category = category;
        audioObject.Play(clip, category == MUSIC_CATEGORY || audioID.EndsWith(LOOP_SUFFIX), isMuted);
        playingObjects.Add(audioObject);
        return audioObject;
    }

    public static AudioObject PlayMusic(string audioID)
    {
        StopMusic();
        currentMusic = Play(audioID, MUSIC_CATEGORY, null, Vector3.zero);
        return currentMusic;
    }

    public static void StopMusic()
    {
        if (currentMusic != null)
        {
            currentMusic.Stop();
        }
        currentMusic = null;
    }

    public static void Stop(string audioID, float fadeOutTime = 0f)
    {
        foreach (AudioObject audioObject in playingObjects.FindAll(x => x.audioID == audioID))
        {
            audioObject.Stop(fadeOutTime);
        }
    }

    public static void StopAllSounds(float fadeOutTime)
    {
        foreach (AudioObject audioObject in playingObjects.FindAll(x => x.category != MUSIC_CATEGORY))
        {
            audioObject.Stop(fadeOutTime);
        }
    }

    public static void PauseCategory(string category)
    {
        foreach (AudioObject audioObject in playingObjects.FindAll(x => x.category == category))
        {
            audioObject.Pause();
        }
    }

    public static void PauseMusic(float fadeOutTime)
    {
        if (currentMusic != null)
        {
            currentMusic.Pause();
        }
    }

    public static void UnpauseMusic()
    {
        if (currentMusic != null)
        {
            currentMusic.Unpause();
        }
    }

    public static bool IsMusicPaused()
    {
        return currentMusic != null && currentMusic.IsPaused();
    }

    public static AudioObject GetCurrentMusic()
    {
        return currentMusic;
    }

    public static AudioListener GetCurrentAudioListener()
    {
        return Object.FindObjectOfType<AudioListener>();
    }

    public static bool IsPlaying(string audioID)
    {
        return playingObjects.Exists(x => x.audioID == audioID && x.IsPlaying());
    }

    public static void Remove(AudioObject audioObject)
    {
        playingObjects.Remove(audioObject);
    }
}
