#define ALL_IN_ONE
using UnityEngine; 

/// <summary>
/// GUI friends control.
/// </summary>
public class GUIFriendsControl : GUILeaderboardControl
{
	private const int MAX_ENTRIES_TO_SHOW = 6;

	/// <summary>
	/// The login button.
	/// </summary>
	[SerializeField]
	private tk2dUIItem loginButton;

	/// <summary>
	/// The content setter.
	/// </summary>
	[SerializeField]
	private GUIScrollViewConterSetter contentSetter;

	#region MonoBehaviour

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		loginButton.OnClick += ClosePopup;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		loginButton.OnClick -= ClosePopup;
	}
	#endregion

	#region GUIControl overrides
	public override void Show(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1, bool callInvokes = true)
	{
		base.Show(onFinished, immediately, delay, callInvokes);
		// Leaderboard updates are disabled after base.Show has run.
		scrollView.IsDisableLeaderboardUpdate = true;
		// Total is invitable friends plus users plus fixed cells. For example, 3 + 2 + 1 = 6 shows
		// 6 with the background button off.
		int totalEntries = FacebookManager.InvitableFriends.Count + GetUsersToShow(leaderboardType).Count + contentSetter.ScrollViewWithGrid.ActiveFixedCells.Count;
		contentSetter.ShowEntries = totalEntries < MAX_ENTRIES_TO_SHOW ? totalEntries : MAX_ENTRIES_TO_SHOW;
		contentSetter.TotalEntries = totalEntries;
		scrollView.BackgroundBtnEnabled = totalEntries > MAX_ENTRIES_TO_SHOW;
		contentSetter.ResizeScrollView();
	}

	/// <summary>
	/// Hides the control.
	/// </summary>
	public override void Hide(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1, bool callInvokes = true)
	{
		base.Hide(onFinished, immediately, delay, callInvokes);
	}
	#endregion

	/// <summary>
	/// Closes the popup.
	/// </summary>
	private void ClosePopup()
	{
	}

	/// <summary>
	/// Gets the leaderboard cell.
	/// </summary>
	/// <returns>The cell.</returns>
	protected override GUILeaderboardEntry GetCell()
	{
		GUILeaderboardEntry leaderboardEntry = cellsPool.Count > 0 ? cellsPool.Pop() : GameObject.Instantiate<GUILeaderboardEntry>(template);
		leaderboardEntry.gameObject.SetActive(true);
		// The avatar is reset because pooled cells keep the previous avatar.
		leaderboardEntry.avatar.SetDefaultAvatar();
		// Until the cells rect is known, the width falls back to the screen width minus the offset
		// on both sides; this value is not cached.
		float entryWidth = scrollView.CellsRect == null ? ScreenDimentions.Width - GUILayouter.DEFAULT_OFFSET * 2 : scrollView.CellsRect.Value.size.x;
		leaderboardEntry.SetEntrySize(new Rect(0, 0, entryWidth, scrollView.CellHeight));
		return leaderboardEntry;
	}
}
