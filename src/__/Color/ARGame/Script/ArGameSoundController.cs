using UnityEngine;

public class ArGameSoundController : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip[] clips;

    private static ArGameSoundController instance;

    public static ArGameSoundController Instance
    {
        get { return ArGameSoundController.instance; }
    }

    private void Awake()
    {
        ArGameSoundController.instance = this;
    }

    public void Play2DScound(ArGameSoundController.SoundType soundType)
    {
        this.audioSource.clip = this.clips[(int)soundType];
        this.audioSource.Play();
    }

    public enum SoundType
    {
        ShootNull,
        ReductionHP,
        AddHP
    }
}
