/*
 * Popup that plays a voiceover when shown, and on a login button click starts a Facebook login and
 * hides itself; the click handler is bound in OnEnable and unbound in OnDisable.
 */
#define ALL_IN_ONE

using UnityEngine;

public class GUIFacebookLoginPopup : GUIPopup
{
	/// <summary>
	/// The login button.
	/// </summary>
	[SerializeField]
	private tk2dUIItem loginButton;

	#region MonoBehaviour

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable()
	{
		loginButton.OnClick += LoginButtonClicked;
		base.OnEnable();
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	protected override void OnDisable()
	{
		loginButton.OnClick -= LoginButtonClicked;
		base.OnDisable();
	}
	#endregion

	#region GUIControl overrides

	public override void Show(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1, bool callInvokes = true)
	{
		// The voiceover is started only after base.Show has been called.
		base.Show(onFinished, immediately, delay, callInvokes);
		VoiceoverManager.Instance.Play("fb-login-open", false);
	}

	#endregion

	#region Event hanlders
	private void LoginButtonClicked()
	{
		FacebookManager.Login(false);
		Hide();
	}
	#endregion
}
