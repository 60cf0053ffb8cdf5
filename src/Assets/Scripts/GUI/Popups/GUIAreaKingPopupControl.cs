#define ALL_IN_ONE

using System;
using UnityEngine;


/// <summary>
/// Control of the area king popup.
/// </summary>
public class GUIAreaKingPopupControl : GUIControl
{
	/// <summary>
	/// The hint text.
	/// </summary>
	private const string HINT_TEXT = "gui.areaking.message";

	/// <summary>
	/// The place on top localisation key.
	/// </summary>
	private const string PLAYER_ON_TOP = "gui.areaking.grats";

	/// <summary>
	/// The text mesh.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh headerText;

	/// <summary>
	/// The king name.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh kingName;

	/// <summary>
	/// The object render.
	/// </summary>
	[SerializeField]
	private GameObject cameraPrefab;

	/// <summary>
	/// The first reward cell.
	/// </summary>
	[SerializeField]
	private GUICameraCell rewardCell;

	/// <summary>
	/// The camera game object.
	/// </summary>
	private GameObject currentCamera;

	/// <summary>
	/// The object position.
	/// </summary>
	private readonly Vector3 objectPos = new Vector3(0f, -3.06f, 8.73f);

	/// <summary>
	/// The object rotate.
	/// </summary>
	private readonly Vector3 objectRotate = new Vector3(348f, 0, 359f);

	#region Properties

	/// <summary>
	/// Gets and sets the index of current zone.
	/// </summary>
	/// <value>The index of the current zone.</value>
	public int CurrentZone
	{
		get;
		set;
	}
	#endregion
	#region GUIControl implementation
	public override void Show(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1, bool callInvokes = true)
	{
		base.Show(onFinished, immediately, delay, callInvokes);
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
	/// Sets the current zone config.
	/// </summary>
	/// <param name="zone">Zone.</param>
	/// <param name="portrait">Portrait.</param>
	public void SetCurrentZoneConfig(int zone, GameObject portrait)
	{
		CurrentZone = zone;
		// CurrentZone is 1-based and the leaderboard takes a 0-based index, so zone 3 reads index
		// 2.
		var kings = LeaderboardManager.Instance.GetZoneKings(CurrentZone - 1);


		// With no kings the texts keep their previous values, but the render camera and portrait
		// are still rebuilt below.
		if (kings != null)
		{
			var player = LeaderboardManager.Instance.Player;
			var kingStarsCount = kings[0].GetZoneStarsCount(CurrentZone - 1, false);
			var playerStarsCount = player.GetZoneStarsCount(CurrentZone - 1, false);

			if(kings[0] == player  || kingStarsCount <= playerStarsCount)
			{
				headerText.text = LocalisationManager.Instance.GetTextByKey(PLAYER_ON_TOP);
				kingName.text = player.Name;
			}
			// When the king has more stars, this branch overwrites the congratulation text set
			// above.
			if (kingStarsCount > playerStarsCount)
			{
				var text = LocalisationManager.Instance.GetTextByKey(HINT_TEXT);
				// The gap is shown as at least 1. For example, king 10 and player 7 gives "3".
				text = text.Replace("%tag_key%", Mathf.Clamp(kingStarsCount - playerStarsCount, 1, kingStarsCount).ToString());
				headerText.text = text.Replace("%tag_user%", kings[0].Name);
				kingName.text = kings[0].Name;
			}
		}
		// The previous render camera is destroyed so repeated calls do not stack cameras.
		if (currentCamera != null) GameObject.Destroy(currentCamera);
		currentCamera = GameObject.Instantiate(cameraPrefab) as GameObject;
		rewardCell.RenderCamera = currentCamera.GetComponentInChildren<Camera>();
		// The portrait is cloned and placed at a fixed offset and rotation under the render
		// camera.
		var cel = GameObject.Instantiate(portrait) as GameObject;
		var t = cel.transform;
		t.parent = rewardCell.RenderCamera.transform;
		t.localPosition = objectPos;
		t.localRotation = Quaternion.Euler(objectRotate);
		var mapZoneKingController = cel.GetComponent<MapZoneKingController>();

		if(mapZoneKingController != null)
		{
			// Only the clone's listed objects are hidden; the passed-in portrait is left
			// untouched.
			foreach (var objectToHide in mapZoneKingController.ObjectsToHide)
			{
				objectToHide.SetActive(false);
			}
		}
	}
}
