using System;
using System.Collections.Generic;

/// <summary>
/// Keeps popups from opening over each other: what can't open now waits for the current popup to close.
/// </summary>
public static class UIRelationshipMaintenance
{
	private const string POPUP = "Popup";

	private static Dictionary<UIScreens, List<Action<BaseUI>>> uiEvents = new Dictionary<UIScreens, List<Action<BaseUI>>>();

	public static bool CanOpenUI(BaseUI current, UIScreens target, Action<BaseUI> openLater)
	{
		if (current != null && current.IsShow && current.ID.ToString().Contains(POPUP))
		{
			current.OnClose -= openLater;
			current.OnClose += openLater;
			return false;
		}
		return true;
	}

	public static void AddUIEvent(UIScreens id, List<Action<BaseUI>> events)
	{
		List<Action<BaseUI>> list;
		if (!uiEvents.TryGetValue(id, out list))
		{
			list = new List<Action<BaseUI>>();
			uiEvents.Add(id, list);
		}
		list.AddRange(events);
	}

	public static List<Action<BaseUI>> GetEventByUI(UIScreens id, bool remove)
	{
		List<Action<BaseUI>> list;
		if (!uiEvents.TryGetValue(id, out list))
		{
			return null;
		}
		if (remove)
		{
			uiEvents.Remove(id);
		}
		return list;
	}

	public static void CloseUI(BaseUI ui)
	{
		ui.OnClose -= CloseUI;
		List<Action<BaseUI>> events = GetEventByUI(ui.ID, true);
		if (events != null)
		{
			foreach (Action<BaseUI> e in events)
			{
				e(ui);
			}
		}
	}
}
