// Stand-in for Unity's legacy animation: Animation, AnimationState, AnimationClip, AnimationEvent and WrapMode.
// Nothing is sampled: a state keeps its settings and its play time, which runs on game time, so a state that does not
// loop ends after its clip's length. A state asked for by a name the component lacks is made for that name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public Object objectReferenceParameter;
		public float time;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationEvent[] events { get { return eventList.ToArray(); } }
		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;

		bool on;
		float baseTime, since;

		public float length { get { return clip != null ? clip.length : 0f; } }
		bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

		float Raw { get { return on ? baseTime + (Time.time - since) * speed : baseTime; } }
		bool Finished { get { return on && !Loops && Raw >= length; } }

		// A state that does not loop stops at its clip's end and goes back to the start, as WrapMode.Once does.
		public float time
		{
			get { return Finished ? 0f : Raw; }
			set { baseTime = value; since = Time.time; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		// Disabling freezes the time.
		public bool enabled
		{
			get { return on && !Finished; }
			set { baseTime = time; since = Time.time; on = value; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
					states.Add(s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
				}
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = states.Find(x => x.name == name); return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }

		// Starts the state from its current time, stopping the others (PlayMode.StopSameLayer).
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in states) if (o != s && o.layer == s.layer) o.enabled = false;
			if (!s.enabled && s.time >= s.length) s.time = 0f;
			s.enabled = true;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) s.time = 0f; }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}
}
