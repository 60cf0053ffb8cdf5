// The start's input: one command a line, as a player's taps, swipes and typing reach the device (see README).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	// frames run after each tap, swipe, touch, key or typing, so that what it starts shows
	const int FramesAfterInput = 30;
	// frames between the taps of `tap <path> <count>`: six taps a second, as a player taps a device
	const int FramesBetweenTaps = 5;

	// runs one command; returns what the player prints after it: a line on what it matched and the current screen
	public static string Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return Screens();
		string said = null;
		switch (words[0])
		{
			case "tap":
				GameObject target = words.Length > 1 ? Find(words[1]) : null;
				if (target == null) return "player: '" + (words.Length > 1 ? words[1] : "") + "' matched nothing";
				int taps = 1;
				if (words.Length > 2 && (!int.TryParse(words[2], out taps) || taps < 1)) return "player: tap <path> [count]";
				for (int i = 0; i < taps && said == null; i++)
				{
					if (i > 0) EngineHost.RunFrames(FramesBetweenTaps);
					if (!UIHost.Click(target)) said = "player: nothing clickable at " + words[1];
				}
				break;
			case "type":
				GameObject field = words.Length > 1 ? Find(words[1]) : null;
				if (field == null || field.GetComponent<InputField>() == null) return "player: '" + (words.Length > 1 ? words[1] : "") + "' matched no input field";
				UIHost.Type(field.GetComponent<InputField>(), words.Length > 2 ? words[2] : "");
				break;
			case "swipe":
				Vector2 direction;
				if (words.Length < 2 || !Directions.TryGetValue(words[1], out direction)) return "player: swipe left|right|up|down";
				Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
				Touches(new Touch { position = from, phase = TouchPhase.Began },
					new Touch { position = from + direction * 200f, deltaPosition = direction * 200f, phase = TouchPhase.Moved },
					new Touch { position = from + direction * 200f, phase = TouchPhase.Ended });
				break;
			case "drag":
				GameObject dragged = words.Length > 1 ? Find(words[1]) : null;
				if (dragged == null) return "player: '" + (words.Length > 1 ? words[1] : "") + "' matched nothing";
				if (words.Length < 3 || !Directions.TryGetValue(words[2], out direction)) return "player: drag <path> left|right|up|down";
				if (!UIHost.Drag(dragged, new Vector2(Screen.width / 2f, Screen.height / 2f), direction * 200f, 4)) said = "player: nothing draggable at " + words[1];
				break;
			case "touch":
				Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
				Touches(new Touch { position = at, phase = TouchPhase.Began }, new Touch { position = at, phase = TouchPhase.Ended });
				break;
			case "key":
				KeyCode key;
				if (words.Length < 2 || !Enum.TryParse(words[1], true, out key)) return "player: no key '" + (words.Length > 1 ? words[1] : "") + "'";
				Input.SetKey(key, true);
				EngineHost.Frame();
				Input.SetKey(key, false);
				break;
			case "background":
				EngineHost.Pause(true);
				return Screens();
			case "foreground":
				EngineHost.Pause(false);
				break;
			case "frames":
				int n;
				if (words.Length < 2 || !int.TryParse(words[1], out n)) return "player: frames <n>";
				EngineHost.RunFrames(n);
				return Screens();
			case "screen":
				return Screens();
			default:
				return "player: unknown command '" + words[0] + "'";
		}
		EngineHost.RunFrames(FramesAfterInput);
		return said == null ? Screens() : said + "\n" + Screens();
	}

	static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2>
	{
		{ "left", Vector2.left }, { "right", Vector2.right }, { "up", Vector2.up }, { "down", Vector2.down }
	};

	// each touch stays for one frame, then the finger is lifted
	static void Touches(params Touch[] steps)
	{
		foreach (Touch t in steps)
		{
			Input.SetTouches(t);
			EngineHost.Frame();
		}
		Input.SetTouches();
	}

	static string Screens()
	{
		UIManager ui = UIManager.Instance;
		if (ui == null || EngineHost.HasQuit) return "player: no screen";
		List<string> open = new List<string>();
		foreach (BaseUI screen in UnityEngine.Object.FindObjectsOfType<BaseUI>()) if (screen.IsShow) open.Add(screen.ID.ToString());
		return "player: screen " + (ui.CurrentScreen != null ? ui.CurrentScreen.ID.ToString() : "none") + " (open: " + string.Join(", ", open) + ")";
	}

	// an active object by its names from the scene root down; a prefab copy's name may leave out "(Clone)"
	public static GameObject Find(string path)
	{
		string[] names = path.Trim('/').Split('/');
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.parent != null || !Named(t, names[0])) continue;
			Transform found = Walk(t, names, 1);
			if (found != null) return found.gameObject;
		}
		return null;
	}

	static Transform Walk(Transform t, string[] names, int i)
	{
		if (i == names.Length) return t;
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeInHierarchy || !Named(child, names[i])) continue;
			Transform found = Walk(child, names, i + 1);
			if (found != null) return found;
		}
		return null;
	}

	static bool Named(Transform t, string name) { return t.name == name || t.name == name + "(Clone)"; }
}
