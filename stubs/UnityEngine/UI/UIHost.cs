// The host's part for uGUI (not Unity API): lets the player and tests click, drag and type as the EventSystem's input module would.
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
				var handlers = Handlers<IPointerClickHandler>(t.gameObject);
				foreach (var h in handlers)
					h.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = t.gameObject, clickCount = 1 });
				if (handlers.Count > 0) return true;
			}
			return false;
		}

		public static bool Click(Component target) { return Click(target != null ? target.gameObject : null); }

		// As a finger dragged `move` pixels across `target` in `frames` frames does: the first object from it up its parents
		// with an enabled IDragHandler is dragged; all its enabled handlers hear OnBeginDrag, OnDrag with each frame's move,
		// then OnEndDrag.
		public static bool Drag(GameObject target, Vector2 from, Vector2 move, int frames)
		{
			GameObject dragged = null;
			for (Transform t = target != null ? target.transform : null; t != null && dragged == null; t = t.parent)
				if (Handlers<IDragHandler>(t.gameObject).Count > 0) dragged = t.gameObject;
			if (dragged == null) return false;
			var data = new PointerEventData(EventSystem.current) { position = from };
			foreach (var h in Handlers<IBeginDragHandler>(dragged)) h.OnBeginDrag(data);
			for (int i = 0; i < frames; i++)
			{
				data.delta = move / frames;
				data.position += data.delta;
				foreach (var h in Handlers<IDragHandler>(dragged)) h.OnDrag(data);
				EngineHost.Frame();
			}
			data.delta = Vector2.zero;
			foreach (var h in Handlers<IEndDragHandler>(dragged)) h.OnEndDrag(data);
			return true;
		}

		static System.Collections.Generic.List<T> Handlers<T>(GameObject go) where T : class
		{
			var handlers = new System.Collections.Generic.List<T>();
			foreach (var b in go.GetComponents<MonoBehaviour>())
			{
				if (b is T h && b.isActiveAndEnabled)
					handlers.Add(h);
			}
			return handlers;
		}

		// Types `text` into the field and leaves it, as the on-screen keyboard does: onValueChanged, then onEndEdit.
		public static void Type(InputField field, string text)
		{
			field.ActivateInputField();
			field.text = text;
			field.DeactivateInputField();
		}
	}
}
