// Stand-in for UnityEngine.Input with Touch, TouchPhase, KeyCode and Gyroscope. There is no device: nothing is pressed
// or touched unless the host (the player or a test) says so through the Set* methods at the bottom, which are not Unity
// API. A press or release reported by the host counts as "Down"/"Up" in the next frame, as Unity samples input at a
// frame's start.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static readonly Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();
		static Touch[] current = new Touch[0];
		static readonly Gyroscope gyroscope = new Gyroscope();

		static Input()
		{
			EngineHost.OnReset += () => { held.Clear(); downFrame.Clear(); upFrame.Clear(); current = new Touch[0]; mousePosition = acceleration = Vector3.zero; };
		}

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }
		public static Gyroscope gyro { get { return gyroscope; } }

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		static bool InFrame(Dictionary<KeyCode, int> frames, KeyCode key)
		{
			int f;
			return frames.TryGetValue(key, out f) && f == Time.frameCount;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return InFrame(downFrame, key); }
		public static bool GetKeyUp(KeyCode key) { return InFrame(upFrame, key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		// Host side (not Unity API): a press or release between frames belongs to the next frame only
		public static void SetKey(KeyCode key, bool down)
		{
			if (down ? held.Add(key) : held.Remove(key)) (down ? downFrame : upFrame)[key] = Time.frameCount + 1;
		}

		public static void SetMouse(Vector3 position, bool leftButtonDown)
		{
			mousePosition = position;
			SetKey(KeyCode.Mouse0, leftButtonDown);
		}

		// The touches stay as given until the host gives others; SetTouches() with none lifts every finger.
		public static void SetTouches(params Touch[] touches) { current = (Touch[])touches.Clone(); }
	}
}
