/*
 * Receives the animation events that DollAnimatorController adds to the knock, watering and cheer
 * clips, and plays the matching sounds and particle effects. The controller supplies the audio
 * sources and particle lists through the setters, and itself through dController. Its
 * CurrentEventId, the anchor digit, decides which effects fire.
 */
using UnityEngine;
using System.Collections.Generic;

public class DollAnimatorEvent : MonoBehaviour
{
    AudioSource audioHammer;
    AudioSource audioSprinkle;
    AudioSource audioOY;
    List<ParticleSystem> fx_smoke;
    List<ParticleSystem> fx_water;

    public DollAnimatorController dController { get; set; }

    public AudioSource AudioHammer
    {
        set
        {
            audioHammer = value;
        }
    }
    public AudioSource AudioSprinkle
    {
        set
        {
            audioSprinkle = value;
        }
    }
    public AudioSource AudioOY
    {
        set
        {
            audioOY = value;
        }
    }
    public List<ParticleSystem> Fx_smoke
    {
        set
        {
            fx_smoke = value;
        }
    }
    public List<ParticleSystem> Fx_water
    {
        get
        {
            return fx_water;
        }
        set
        {
            fx_water = value;
        }
    }

    /// <summary>
    /// These strings are used as AnimationEvent function names. Renaming a method below without
    /// changing its string stops that event from firing.
    /// </summary>
    public string fEventHammer1 = "EventHammer1";
    public string fEventHammer2 = "EventHammer2";
    public string fEventSprinkle1 = "EventSprinkle1";
    public string fEventSprinkle2 = "EventSprinkle2";
    public string fEventOY = "EventOY";
    public void EventHammer1()
    {
        // Anchor 0 uses smoke effects 0 and 1, any other anchor 2 and 3, so fx_smoke needs four
        // entries.
        EventHammer(dController.CurrentEventId == 0 ? 0 : 2);
    }
    public void EventHammer2()
    {
        EventHammer(dController.CurrentEventId == 0 ? 1 : 3);
    }

    void EventHammer(int index)
    {
        // Sound is skipped when MusicManager has sounds disabled, but the effects still play. Each
        // smoke effect is stopped first so that a repeated hit restarts it.
        if (SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled)
        {
            audioHammer.Play();
        }
        fx_smoke[index].Stop();
        fx_smoke[index].Play();
    }

    public void EventSprinkle1()
    {
        if (SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled)
        {
            audioSprinkle.Play();
        }
        fx_water[0].Play();
        // Water effect 0 always plays; anchor 2 adds effect 1, and any other anchor adds effect 2,
        // so fx_water needs three entries.
        if (dController.CurrentEventId == 2)
        {
            fx_water[1].Play();
        }
        else
        {
            fx_water[2].Play();
        }
    }
    public void EventSprinkle2()
    {
        // Stopping needs no sound check and ends all three water effects together.
        fx_water[0].Stop();
        fx_water[1].Stop();
        fx_water[2].Stop();
        audioSprinkle.Stop();
    }
    public void EventOY()
    {
        if (SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled)
        {
            audioOY.Play();
        }
    }


}
