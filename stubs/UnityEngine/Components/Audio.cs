// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: no sound is made. A source keeps its settings and
// its play position, which runs on unscaled game time, so a clip that does not loop stops playing after its length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;
		public int frequency = 44100;
		public int channels = 2;
		public int samples { get { return (int)(length * frequency); } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;

		bool playing, paused;
		float playedBefore, startedAt;

		public float time
		{
			get
			{
				float t = playing ? playedBefore + (Time.unscaledTime - startedAt) * pitch : playedBefore;
				return loop && clip != null && clip.length > 0f ? t % clip.length : t;
			}
			set { playedBefore = value; startedAt = Time.unscaledTime; }
		}

		public bool isPlaying { get { return playing && clip != null && (loop || time < clip.length); } }

		public void Play() { playedBefore = 0f; startedAt = Time.unscaledTime; playing = true; paused = false; }
		public void Pause() { if (!playing) return; playedBefore = time; playing = false; paused = true; }
		public void UnPause() { if (!paused) return; startedAt = Time.unscaledTime; playing = true; paused = false; }
		public void Stop() { playing = paused = false; playedBefore = 0f; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}
}
