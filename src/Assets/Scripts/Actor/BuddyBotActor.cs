using UnityEngine;

public class BuddyBotActor : SingletonMonoBehaviour<BuddyBotActor>
{
    private static readonly int AppearHash = Animator.StringToHash("Appear");
    private static readonly int AppearTypeHash = Animator.StringToHash("AppearType");
    private static readonly int DisappearHash = Animator.StringToHash("Disappear");
    private static readonly int StrafeLeftHash = Animator.StringToHash("StrafeLeft");
    private static readonly int StrafeRightHash = Animator.StringToHash("StrafeRight");
    private static readonly int DeathHash = Animator.StringToHash("Death");
    private static readonly int HitTypeHash = Animator.StringToHash("HitType");

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Transform realBotRoot;
    [SerializeField]
    private GameObject eyes;

    public Animator Animator { get { return animator; } }

    public Transform RealBotRoot { get { return realBotRoot; } }

    public bool IsVisible { get; private set; }

    public void Appear(BuddyBotActorAppearType appearType)
    {
        IsVisible = true;
        realBotRoot.gameObject.SetActive(true);
        animator.SetInteger(AppearTypeHash, (int)appearType);
        animator.SetTrigger(AppearHash);
        VoiceoverManager.Instance.Play(SoundKeys.HeroSpeechEvent.BOT_INTRO);
    }

    public void Disappear()
    {
        if (IsVisible)
        {
            IsVisible = false;
            animator.SetTrigger(DisappearHash);
        }
    }

    public void StrafeLeft()
    {
        if (IsVisible)
        {
            animator.SetTrigger(StrafeLeftHash);
        }
    }

    public void StrafeRight()
    {
        if (IsVisible)
        {
            animator.SetTrigger(StrafeRightHash);
        }
    }

    public void UpdatePositionForTrack(int trackId)
    {
        Vector3 position = realBotRoot.localPosition;
        position.x = trackId * SingletonMonoBehaviour<Actor>.Instance.trackWidth;
        realBotRoot.localPosition = position;
    }

    public void PlayHalfHitVoice()
    {
        if (IsVisible)
        {
            VoiceoverManager.Instance.Play(SoundKeys.HeroSpeechEvent.BOT_HALF_HIT);
        }
    }

    public void PlayDeathAnimation(ObstacleHitType hitType, int trackId)
    {
        if (IsVisible)
        {
            UpdatePositionForTrack(trackId);
            animator.SetInteger(HitTypeHash, (int)hitType);
            animator.SetTrigger(DeathHash);
        }
    }

    public void HideEyes()
    {
        eyes.SetActive(false);
    }

    public void ShowEyes()
    {
        eyes.SetActive(true);
    }
}
