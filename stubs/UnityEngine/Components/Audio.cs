// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: no sound is made. A source keeps its settings and
// its play position, which runs on unscaled game time, so a clip that does not loop stops playing after its length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;

		bool playing, paused;
		float playedBefore, startedAt;

		float Raw { get { return playing ? playedBefore + (Time.unscaledTime - startedAt) * pitch : playedBefore; } }
		bool Finished { get { return clip == null || !loop && Raw >= clip.length; } }

		public float time
		{
			get { return playing && Finished ? 0f : loop && clip != null && clip.length > 0f ? Raw % clip.length : Raw; }
			set { playedBefore = value; startedAt = Time.unscaledTime; }
		}

		public bool isPlaying { get { return playing && !Finished; } }

		public void Play() { playedBefore = 0f; startedAt = Time.unscaledTime; playing = true; paused = false; }
		public void Pause() { if (!isPlaying) return; playedBefore = time; playing = false; paused = true; }
		public void UnPause() { if (!paused) return; startedAt = Time.unscaledTime; playing = true; paused = false; }
		public void Stop() { playing = paused = false; playedBefore = 0f; }
	}
}
