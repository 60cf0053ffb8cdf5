// Stand-in for UnityEngine.Animator (Mecanim) with AnimatorStateInfo, AnimatorControllerParameter(+Type),
// RuntimeAnimatorController, Avatar and HumanBodyBones. No state machine runs: the animator keeps the parameters that
// scripts set (a parameter exists once set), the state each layer was told to Play, layer weights and speed.
// The controller's clips are given in a plain form (AnimatorStateClip, not Unity API, set by prefab data "states", the
// host, or a RuntimeAnimatorController .asset's "states"): entering such a state (Play, or SetTrigger / SetBool(true) of
// its "trigger") raises its clip's animation events on the animator's object as game time passes, and moves the layer's
// normalizedTime; a state that does not loop is left at its end (its behaviours hear OnStateExit) for its "next" state.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		string m_Name = "";
		int hash = Animator.StringToHash("");
		internal object value;

		public string name { get { return m_Name; } set { m_Name = value; hash = Animator.StringToHash(value); } }
		public int nameHash { get { return hash; } internal set { hash = value; } }
		public AnimatorControllerParameterType type;
	}

	// a state of the controller with its clip: length, loop, the parameter whose trigger leads into it, and its events
	[Serializable]
	public sealed class AnimatorStateClip
	{
		public string name = "";
		public float length;
		public bool loop;
		public string trigger = "";
		public string next = "";
		public AnimationEvent[] events = new AnimationEvent[0];
		public AnimationClip clip;
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];

		internal float Length { get { return clip != null ? clip.length : length; } }
		internal AnimationEvent[] Events { get { return clip != null ? clip.events : events; } }
	}

	public struct AnimatorStateInfo
	{
		internal int full, shortHash;
		internal float time, clipLength;

		public int fullPathHash { get { return full; } }
		public float normalizedTime { get { return time; } }
		public float length { get { return clipLength; } }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == full || h == shortHash; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class RuntimeAnimatorController : Object
	{
		[SerializeField] internal List<AnimatorStateClip> states = new List<AnimatorStateClip>();

		public AnimationClip[] animationClips { get { return states.FindAll(s => s.clip != null).ConvertAll(s => s.clip).ToArray(); } }
	}

	public class Avatar : Object { }

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		public float speed = 1f;
		public Avatar avatar;
		public RuntimeAnimatorController runtimeAnimatorController;

		// Lists, not dictionaries, so that Instantiate gives the copy its own state.
		readonly List<AnimatorControllerParameter> parameterList = new List<AnimatorControllerParameter>();
		readonly List<AnimatorStateInfo> layerStates = new List<AnimatorStateInfo>();
		readonly List<float> layerWeights = new List<float>();
		[SerializeField] List<AnimatorStateClip> states = new List<AnimatorStateClip>();
		AnimatorStateClip playing;
		float playedTime;
		bool entered, exited;

		List<AnimatorStateClip> States { get { return runtimeAnimatorController != null && runtimeAnimatorController.states.Count > 0 ? runtimeAnimatorController.states : states; } }

		static readonly List<Animator> s_Playing = new List<Animator>();
		static Animator() { EngineHost.OnReset += s_Playing.Clear; }

		// CRC-32 of the name, as Unity's hashes are.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			int hash = (int)~crc;
			lock (names) names[hash] = name;
			return hash;
		}

		public AnimatorControllerParameter[] parameters { get { return parameterList.ToArray(); } }

		void Set(int id, object value, AnimatorControllerParameterType type)
		{
			AnimatorControllerParameter p = parameterList.Find(x => x.nameHash == id);
			if (p == null)
			{
				string n;
				lock (names) names.TryGetValue(id, out n);
				parameterList.Add(p = new AnimatorControllerParameter { name = n ?? "", type = type });
				p.nameHash = id;
			}
			p.value = value;
		}

		T Get<T>(int id) { AnimatorControllerParameter p = parameterList.Find(x => x.nameHash == id); return p != null && p.value is T t ? t : default(T); }

		static void Put<T>(List<T> list, int index, T value, T fill)
		{
			while (list.Count <= index) list.Add(fill);
			list[index] = value;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { Set(id, value, AnimatorControllerParameterType.Float); }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { Set(id, value, AnimatorControllerParameterType.Int); }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { Set(id, value, AnimatorControllerParameterType.Bool); if (value) EnterByTrigger(id); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { Set(id, true, AnimatorControllerParameterType.Trigger); EnterByTrigger(id); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { Set(id, false, AnimatorControllerParameterType.Trigger); }

		// A state named without its layer is taken as "Base Layer.<name>" on layer 0 ("Layer <n>" on others).
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int dot = stateName.LastIndexOf('.');
			string full = dot >= 0 ? stateName : (layer <= 0 ? "Base Layer" : "Layer " + layer) + "." + stateName;
			Put(layerStates, layer < 0 ? 0 : layer, new AnimatorStateInfo { full = StringToHash(full), shortHash = StringToHash(stateName.Substring(dot + 1)), time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime }, default(AnimatorStateInfo));
			if (layer <= 0) Enter(States.Find(s => s.name == stateName.Substring(dot + 1)), normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Put(layerStates, layer < 0 ? 0 : layer, new AnimatorStateInfo { full = stateNameHash, shortHash = stateNameHash, time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime }, default(AnimatorStateInfo));
			if (layer <= 0) Enter(States.Find(s => StringToHash(s.name) == stateNameHash || StringToHash("Base Layer." + s.name) == stateNameHash), normalizedTime);
		}

		void EnterByTrigger(int id)
		{
			AnimatorStateClip state = States.Find(s => s.trigger.Length > 0 && StringToHash(s.trigger) == id);
			if (state == null) return;
			Play(state.name, 0, 0f);
		}

		void Enter(AnimatorStateClip state, float normalizedTime)
		{
			if (state == null) return;
			if (playing != null && playing != state && !exited) Exit(playing);
			playing = state;
			playedTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * state.Length;
			entered = true;
			exited = false;
			if (!s_Playing.Contains(this)) s_Playing.Add(this);
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			info.clipLength = state.Length;
			Put(layerStates, 0, info, default(AnimatorStateInfo));
		}

		void Exit(AnimatorStateClip state)
		{
			foreach (StateMachineBehaviour b in state.behaviours) if (b != null) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
		}

		// the engine's animation pass, after Update: the playing states move on and raise the events they pass
		internal static void TickAll(float deltaTime)
		{
			s_Playing.RemoveAll(a => a == null || a.playing == null);
			foreach (Animator a in s_Playing.ToArray()) if (a.isActiveAndEnabled) a.Tick(deltaTime * a.speed);
		}

		void Tick(float delta)
		{
			AnimatorStateClip state = playing;
			if (exited) return;
			float length = state.Length;
			float from = playedTime, to = playedTime + delta;
			if (!state.loop) to = Mathf.Min(to, length);
			bool first = entered;
			entered = false;
			playedTime = to;
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			info.time = length > 0f ? to / length : 1f;
			Put(layerStates, 0, info, default(AnimatorStateInfo));
			foreach (AnimationEvent e in state.Events)
			{
				if (!AnimationEvent.Passes(e.time, from, to, state.loop ? length : 0f, first)) continue;
				AnimationEvent.Raise(gameObject, e);
				if (playing != state || this == null) return;
			}
			if (state.loop || to < length) return;
			exited = true;
			Exit(state);
			if (playing == state && state.next.Length > 0) Play(state.next, 0, 0f);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return layerIndex < layerStates.Count ? layerStates[layerIndex] : default(AnimatorStateInfo); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
		public bool IsInTransition(int layerIndex) { return false; }

		public void SetLayerWeight(int layerIndex, float weight) { while (layerWeights.Count <= layerIndex) layerWeights.Add(layerWeights.Count == 0 ? 1f : 0f); layerWeights[layerIndex] = weight; }

		// the behaviours of the controller's states
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			List<T> found = new List<T>();
			foreach (AnimatorStateClip state in States) foreach (StateMachineBehaviour b in state.behaviours) if (b is T t) found.Add(t);
			return found.ToArray();
		}

		public void Update(float deltaTime) { }
	}

	public enum HumanBodyBones
	{
		Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
		LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
		LeftToes, RightToes, LeftEye, RightEye, Jaw,
		LeftThumbProximal, LeftThumbIntermediate, LeftThumbDistal, LeftIndexProximal, LeftIndexIntermediate, LeftIndexDistal,
		LeftMiddleProximal, LeftMiddleIntermediate, LeftMiddleDistal, LeftRingProximal, LeftRingIntermediate, LeftRingDistal,
		LeftLittleProximal, LeftLittleIntermediate, LeftLittleDistal,
		RightThumbProximal, RightThumbIntermediate, RightThumbDistal, RightIndexProximal, RightIndexIntermediate, RightIndexDistal,
		RightMiddleProximal, RightMiddleIntermediate, RightMiddleDistal, RightRingProximal, RightRingIntermediate, RightRingDistal,
		RightLittleProximal, RightLittleIntermediate, RightLittleDistal, UpperChest, LastBone
	}
}
