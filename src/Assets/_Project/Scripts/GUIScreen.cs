using System;
using UnityEngine;

public class GUIScreen : GUIControl
{
	[SerializeField]
	private UIScreenIDEnum screenID;

	public static event Action<GUIScreen> OnScreenWillShow;
	public static event Action<GUIScreen> OnScreenWasHide;

	public UIScreenIDEnum ScreenID
	{
		get { return screenID; }
	}

	public override void Show(Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1f, bool callInvokes = true)
	{
		if (callInvokes && OnScreenWillShow != null)
		{
			OnScreenWillShow(this);
		}
		base.Show(onFinished, immediately, delay, callInvokes);
	}

	public override void Hide(Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1f, bool callInvokes = true)
	{
		base.Hide(delegate(GUIControl control)
		{
			if (callInvokes && OnScreenWasHide != null)
			{
				OnScreenWasHide(this);
			}
			if (onFinished != null)
			{
				onFinished(control);
			}
		}, immediately, delay, callInvokes);
	}
}
