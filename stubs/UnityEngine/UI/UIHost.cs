// The host's part for uGUI (not Unity API): lets the player and tests click and type as the EventSystem's input module would.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public static class UIHost
	{
		// As a tap does: the first object from `target` up its parents with an enabled IPointerClickHandler gets the click.
		public static bool Click(GameObject target)
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			{
				bool handled = false;
				foreach (var b in t.GetComponents<MonoBehaviour>())
				{
					if (b is IPointerClickHandler h && b.isActiveAndEnabled)
					{
						h.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = t.gameObject, clickCount = 1 });
						handled = true;
					}
				}
				if (handled) return true;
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
