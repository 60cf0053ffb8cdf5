// Stand-in for Unity's legacy animation: Animation, AnimationState, AnimationClip, AnimationEvent and WrapMode.
// Nothing is sampled: a state keeps its settings and its play time, which runs on game time, so a state that does not
// loop ends after its clip's length. A state asked for by a name the component lacks is made for that name. The
// component's clips (prefab data "clips", the inspector's list) carry animation events, raised on the component's object
// as a playing state passes them, and float curves (SetCurve) that set a script's field or one axis of a vector member
// ("localScale.y") as the state plays.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public float time;

		// whether a clip playing from `from` to `to` passes `time` (the start itself only on the first step); a looping
		// clip of length `loop` passes it once a round
		internal static bool Passes(float time, float from, float to, float loop, bool first)
		{
			const float e = 1e-5f;
			float at = time;
			if (loop > 0f) at = time + (float)System.Math.Ceiling((from - e - time) / loop) * loop;
			return at <= to + e && (at > from + e || first && at >= from - e);
		}

		// the event's function on the scripts of the object, with the parameter its signature takes
		internal static void Raise(GameObject go, AnimationEvent e)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					if (m == null || m.GetParameters().Length > 1) continue;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = null;
					if (ps.Length == 1)
					{
						System.Type pt = ps[0].ParameterType;
						args = new object[] { pt == typeof(string) ? e.stringParameter : pt == typeof(float) ? e.floatParameter : pt == typeof(int) ? e.intParameter
							: pt == typeof(AnimationEvent) ? e : pt.IsEnum ? System.Enum.ToObject(pt, e.intParameter) : e.objectReferenceParameter };
					}
					received = true;
					EngineWorld.Call(mb, m, args);
					break;
				}
			}
			if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on object '" + go.name + "' has no receiver!");
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList.Clear(); eventList.AddRange(value); } }
		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }

		[System.Serializable]
		internal sealed class Curve
		{
			public string relativePath = "";
			public string type = "";
			public string propertyName = "";
			public AnimationCurve curve;
		}

		[SerializeField] List<Curve> curves = new List<Curve>();

		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves.RemoveAll(c => c.relativePath == relativePath && c.type == type.Name && c.propertyName == propertyName);
			if (curve != null) curves.Add(new Curve { relativePath = relativePath, type = type.Name, propertyName = propertyName, curve = curve });
		}

		internal bool Animates { get { return eventList.Count > 0 || curves.Count > 0; } }

		// the curves' values at `time` set on the scripts' fields or properties they name
		internal void Sample(GameObject root, float time)
		{
			foreach (Curve c in curves)
			{
				Transform t = c.relativePath.Length == 0 ? root.transform : root.transform.Find(c.relativePath);
				Component target = t != null ? t.GetComponent(c.type) : null;
				if (target == null) continue;
				object value = c.curve.Evaluate(time);
				// "localScale.y": one axis of a vector member
				string[] member = c.propertyName.Split('.');
				FieldInfo f = target.GetType().GetField(member[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				PropertyInfo p = f == null ? target.GetType().GetProperty(member[0]) : null;
				if (f == null && p == null) continue;
				if (member.Length > 1)
				{
					Vector3 v = (Vector3)(f != null ? f.GetValue(target) : p.GetValue(target));
					v["xyz".IndexOf(member[1])] = (float)value;
					value = v;
				}
				if (f != null) f.SetValue(target, value);
				else p.SetValue(target, value);
			}
		}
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
		internal float lastEventTime;
		internal bool eventsStart;

		public float length { get { return clip != null ? clip.length : 0f; } }
		bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

		internal float Raw { get { return on ? baseTime + (Time.time - since) * speed : baseTime; } }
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
		[SerializeField] AnimationClip[] clips = new AnimationClip[0];
		readonly List<AnimationState> states = new List<AnimationState>();

		static readonly List<Animation> s_Playing = new List<Animation>();
		static Animation() { EngineHost.OnReset += s_Playing.Clear; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					AnimationClip c = clip != null && clip.name == name ? clip : System.Array.Find(clips, x => x != null && x.name == name) ?? new AnimationClip { name = name };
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
			s.lastEventTime = s.time;
			s.eventsStart = true;
			if (s.clip.Animates && !s_Playing.Contains(this)) s_Playing.Add(this);
			return true;
		}

		// the engine's animation pass, after Update: playing clips raise the events they have passed
		internal static void TickAll()
		{
			s_Playing.RemoveAll(a => a == null);
			foreach (Animation a in s_Playing.ToArray())
			{
				if (!a.isActiveAndEnabled) continue;
				foreach (AnimationState s in a.states.ToArray())
				{
					if (!s.enabled && !(s.eventsStart || s.lastEventTime < s.length)) continue;
					float to = s.Raw;
					bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
					if (!loops) to = Mathf.Min(to, s.length);
					float from = s.lastEventTime;
					bool first = s.eventsStart;
					if (!s.enabled && !first && from >= to) continue;
					s.lastEventTime = to;
					s.eventsStart = false;
					s.clip.Sample(a.gameObject, loops && s.length > 0f ? to % s.length : to);
					foreach (AnimationEvent e in s.clip.events)
						if (AnimationEvent.Passes(e.time, from, to, loops ? s.length : 0f, first)) AnimationEvent.Raise(a.gameObject, e);
				}
			}
		}

		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) s.time = 0f; }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}
}
