using System.Collections.Generic;
using UnityEngine;
using Voiceovers;

public class VoiceoverManager : SingletonMonoBehaviour<VoiceoverManager>
{
    public const string HERO_SPEECH_CATEGORY = "HeroSpeech";
    private const string BOT_EVENT_PREFIX = "bot-";
    private const string SECOND_CHANCE_EVENT = "revive-open";

    [SerializeField]
    private TextAsset eventsData;
    [SerializeField]
    private TextAsset groupsData;

    private Dictionary<string, VoiceoverEvent> events = new Dictionary<string, VoiceoverEvent>();
    private Dictionary<string, VoiceoverGroup> groups = new Dictionary<string, VoiceoverGroup>();
    private AudioObject currentVoice;

    public bool IsVoicePlaying { get; set; }

    public bool IsBotVoicePlaying { get; set; }

    protected override void Awake()
    {
        base.Awake();
        if (eventsData != null)
        {
            events = VoiceoverDataParser.GetEventsDictionary(eventsData.text);
        }
        if (groupsData != null)
        {
            groups = VoiceoverDataParser.GetGroupsDictionary(groupsData.text);
        }
    }

    private void Update()
    {
        if (IsVoicePlaying && (currentVoice == null || !currentVoice.IsPlaying()))
        {
            IsVoicePlaying = false;
            IsBotVoicePlaying = false;
        }
    }

    public void Play(string eventId, bool checkEventRules = true)
    {
        VoiceoverEvent voiceoverEvent;
        if (!MusicManager.IsSoundsOn || !events.TryGetValue(eventId, out voiceoverEvent))
        {
            return;
        }
        if (checkEventRules && (IsVoicePlaying || !voiceoverEvent.IsCanBePlayed))
        {
            return;
        }

        VoiceoverGroup group;
        if (!groups.TryGetValue(voiceoverEvent.GetNextItem(), out group))
        {
            return;
        }

        if (currentVoice != null)
        {
            currentVoice.Stop();
        }
        currentVoice = SoundsManager.Play(group.GetNextItem(), HERO_SPEECH_CATEGORY, null, Vector3.zero);
        voiceoverEvent.SaveLastPlayedTime();
        IsVoicePlaying = currentVoice != null;
        IsBotVoicePlaying = IsVoicePlaying && eventId.StartsWith(BOT_EVENT_PREFIX);
    }

    public void PlaySecondChanceAudioClip()
    {
        Play(SECOND_CHANCE_EVENT, false);
    }

    public float GetTimeToWaitBeforePlayEvent(string eventId)
    {
        VoiceoverEvent voiceoverEvent;
        return events.TryGetValue(eventId, out voiceoverEvent) ? voiceoverEvent.RepeatRate : 0f;
    }
}
