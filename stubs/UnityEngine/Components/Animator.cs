// Stand-in for UnityEngine.Animator (Mecanim) with AnimatorStateInfo, AnimatorControllerParameter(+Type),
// RuntimeAnimatorController, Avatar and HumanBodyBones. No state machine runs: the animator keeps the parameters that
// scripts set (a parameter exists once set), the state each layer was told to Play, layer weights and speed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		public string name = "";
		public AnimatorControllerParameterType type;
		public float defaultFloat;
		public int defaultInt;
		public bool defaultBool;
		public int nameHash { get { return Animator.StringToHash(name); } }
	}

	public struct AnimatorStateInfo
	{
		internal int full, shortHash;
		internal float time;

		public int fullPathHash { get { return full; } }
		public int shortNameHash { get { return shortHash; } }
		public int nameHash { get { return full; } }
		public float normalizedTime { get { return time; } }
		public float length { get { return 0f; } }
		public float speed { get { return 1f; } }
		public int tagHash { get { return 0; } }
		public bool loop { get { return false; } }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == full || h == shortHash; }
		public bool IsTag(string tag) { return false; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class Avatar : Object
	{
		public bool isValid { get { return true; } }
		public bool isHuman;
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		public float speed = 1f;
		public bool applyRootMotion;
		public Avatar avatar;
		public RuntimeAnimatorController runtimeAnimatorController;

		readonly List<AnimatorControllerParameter> parameterList = new List<AnimatorControllerParameter>();
		readonly Dictionary<int, object> values = new Dictionary<int, object>();
		readonly Dictionary<int, AnimatorStateInfo> layerStates = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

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
		public int parameterCount { get { return parameterList.Count; } }

		void Set(int id, object value, AnimatorControllerParameterType type)
		{
			if (!values.ContainsKey(id))
			{
				string n;
				lock (names) names.TryGetValue(id, out n);
				parameterList.Add(new AnimatorControllerParameter { name = n ?? "", type = type });
			}
			values[id] = value;
		}

		T Get<T>(int id) { object v; return values.TryGetValue(id, out v) && v is T t ? t : default(T); }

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
		public void SetBool(int id, bool value) { Set(id, value, AnimatorControllerParameterType.Bool); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { Set(id, true, AnimatorControllerParameterType.Trigger); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { Set(id, false, AnimatorControllerParameterType.Trigger); }

		// A state named without its layer is taken as "Base Layer.<name>" on layer 0 ("Layer <n>" on others).
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int dot = stateName.LastIndexOf('.');
			string full = dot >= 0 ? stateName : (layer <= 0 ? "Base Layer" : "Layer " + layer) + "." + stateName;
			layerStates[layer < 0 ? 0 : layer] = new AnimatorStateInfo { full = StringToHash(full), shortHash = StringToHash(stateName.Substring(dot + 1)), time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime };
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			layerStates[layer < 0 ? 0 : layer] = new AnimatorStateInfo { full = stateNameHash, shortHash = stateNameHash, time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime };
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1) { Play(stateName, layer); }
		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1) { Play(stateNameHash, layer); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { AnimatorStateInfo s; layerStates.TryGetValue(layerIndex, out s); return s; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
		public bool IsInTransition(int layerIndex) { return false; }

		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { float w; return layerWeights.TryGetValue(layerIndex, out w) ? w : layerIndex == 0 ? 1f : 0f; }

		public void Update(float deltaTime) { }
		public void Rebind() { }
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
