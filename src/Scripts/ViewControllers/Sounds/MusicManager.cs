using UnityEngine;

public class MusicManager : SingletonMonoBehaviour<MusicManager>
{
    private const string MUSIC_ENABLED_KEY = "MusicManager.MusicEnabled";
    private const string SOUNDS_ENABLED_KEY = "MusicManager.SoundsEnabled";

    [SerializeField]
    private string mainMusicKey = "BackgroundTheme";

    private bool isMainMusic = true;
    private bool isMutedByFatality;
    private bool isMutedByPausePopUp;
    private bool isMutedByPrize;

    public static bool IsSoundsOn
    {
        get { return PlayerPrefs.GetInt(SOUNDS_ENABLED_KEY, 1) == 1; }
    }

    public bool IsMusicEnabled
    {
        get { return PlayerPrefs.GetInt(MUSIC_ENABLED_KEY, 1) == 1; }
    }

    public bool IsSoundsEnabled
    {
        get { return IsSoundsOn; }
    }

    private void Start()
    {
        UpdateMusic();
    }

    public void EnableMusic()
    {
        PlayerPrefs.SetInt(MUSIC_ENABLED_KEY, 1);
        PlayerPrefs.Save();
        UpdateMusic();
    }

    public void DisableMusic()
    {
        PlayerPrefs.SetInt(MUSIC_ENABLED_KEY, 0);
        PlayerPrefs.Save();
        UpdateMusic();
    }

    public void EnableSounds()
    {
        PlayerPrefs.SetInt(SOUNDS_ENABLED_KEY, 1);
        PlayerPrefs.Save();
    }

    public void DisableSounds()
    {
        PlayerPrefs.SetInt(SOUNDS_ENABLED_KEY, 0);
        PlayerPrefs.Save();
        SoundsManager.StopAllSounds(0f);
    }

    public void SetMainMusic(bool isMain)
    {
        isMainMusic = isMain;
        UpdateMusic();
    }

    public void PlayAudioWithKey(string key)
    {
        SoundsManager.Play(key);
    }

    public void StopAudioWithKey(string key)
    {
        SoundsManager.Stop(key);
    }

    public void MuteSoundsByFatality()
    {
        isMutedByFatality = true;
        UpdateMute();
    }

    public void UnMuteSoundsByFatality()
    {
        isMutedByFatality = false;
        UpdateMute();
    }

    public void MuteSoundsByPausePopUp()
    {
        isMutedByPausePopUp = true;
        UpdateMute();
    }

    public void UnMuteSoundsByPausePopUp()
    {
        isMutedByPausePopUp = false;
        UpdateMute();
    }

    public void MuteSoundsByPrize()
    {
        isMutedByPrize = true;
        UpdateMute();
    }

    public void UnMuteSoundsByPrize()
    {
        isMutedByPrize = false;
        UpdateMute();
    }

    private void UpdateMute()
    {
        SoundsManager.IsMuted = isMutedByFatality || isMutedByPausePopUp || isMutedByPrize;
    }

    private void UpdateMusic()
    {
        AudioObject music = SoundsManager.GetCurrentMusic();
        if (IsMusicEnabled && isMainMusic)
        {
            if (music == null || music.audioID != mainMusicKey)
            {
                SoundsManager.PlayMusic(mainMusicKey);
            }
        }
        else
        {
            SoundsManager.StopMusic();
        }
    }
}
