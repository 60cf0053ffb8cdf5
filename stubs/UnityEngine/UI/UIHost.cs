// The host's part for uGUI (not Unity API): lets the player and tests click and type as the EventSystem's input module would.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public static class UIHost
	{
		// As a tap does: the first object from `target` up its parents with an enabled IPointerClickHandler gets the click;
		// as ExecuteEvents does, its handlers are gathered before the first is called.
		public static bool Click(GameObject target)
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			{
				var handlers = new System.Collections.Generic.List<IPointerClickHandler>();
				foreach (var b in t.GetComponents<MonoBehaviour>())
				{
					if (b is IPointerClickHandler h && b.isActiveAndEnabled)
						handlers.Add(h);
				}
				foreach (var h in handlers)
					h.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = t.gameObject, clickCount = 1 });
				if (handlers.Count > 0) return true;
			}
			return false;
		}

		public static bool Click(Component target) { return Click(target != null ? target.gameObject : null); }

		// Types `text` into the field and leaves it, as the on-screen keyboard does: onValueChanged, then onEndEdit.
		public static void Type(InputField field, string text)
		{
			field.ActivateInputField();
			field.text = text;
			field.DeactivateInputField();
		}
	}
}
