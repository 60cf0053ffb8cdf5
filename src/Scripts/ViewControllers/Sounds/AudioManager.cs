public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public void PlayAudio(string key, bool loop)
    {
        AudioObject audioObject = SoundsManager.Play(key);
        if (audioObject != null)
        {
            audioObject.Source.loop = loop;
        }
    }

    public void StopAudio(string key)
    {
        SoundsManager.Stop(key);
    }
}
