/*
 * Shows the reward for a map node and grants it when the popup hides. PreShowActions flags the map
 * controller as collecting and instantiates a render camera. It then takes CustomReward, or else
 * the reward of level entry CurrentNode, places that reward's model under the camera and fills the
 * value and title. Hide collects that reward, clears the flag and destroys the camera once hiding
 * finishes.
 */
using System;
using UnityEngine;

public class GUINodeRewardPopup : GUIPopup
{
	private const string TITLE_LOCALISATION_KEY = "gui.popup.nodereward";
	private const float TEXT_BOUNDS_ADDITIONAL_X_SIZE = 100f;

	[SerializeField]
	private tk2dTextMesh popUpTitle;
	
	[SerializeField]
	private GUIPriceWithIconNew rewardValue;
	
	[SerializeField]
	private tk2dSlicedSprite rewardValueBack;

	[SerializeField]
	private GUICameraCell rewardCell;

	[SerializeField]
	private GameObject cameraPrefab;

	private GameObject currentCamera;

	public int CurrentNode { get; set; }

	public NodeReward CustomReward { get; set; }
	
	public string CustomTitle { get; set; }

	private NodeReward CurrentReward { get; set; }

	protected override void PreShowActions()
	{
		base.PreShowActions();

		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsTimeToCollectReward = true;
		
		currentCamera = Instantiate(cameraPrefab) as GameObject;
		rewardCell.RenderCamera = currentCamera.GetComponentInChildren<Camera>();
		
		if (CustomReward != null)
		{
			CurrentReward = CustomReward;
		}
		else
		{
			// CurrentNode is a zero-based index into LevelEntries.
			CurrentReward = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.LevelEntries[CurrentNode].NodeReward;
		}
		
		GameObject go = Instantiate(CurrentReward.NodeRewardPopupObject) as GameObject;
		Transform tempTransform = go.transform;
		tempTransform.parent = rewardCell.RenderCamera.transform;
		tempTransform.localPosition = CurrentReward.PopupPosition;
		tempTransform.localRotation = CurrentReward.PopupRotation;
		rewardCell.RenderCamera.fieldOfView = CurrentReward.CameraFov;
		
		// Coins and gems show their store icon; any other reward hides the icon and shows only its
		// description.
		if (CurrentReward is CoinsReward)
		{
			this.SetUpText(CurrentReward.RewardDescription, "coins_store", false);
		}
		else if (CurrentReward is GemsReward)
		{
			this.SetUpText(CurrentReward.RewardDescription, "gems_store", false);
		}
		else
		{
			this.SetUpText(CurrentReward.RewardDescription, string.Empty, true);
		}
		
		if (CustomTitle != null)
		{
			popUpTitle.text = CustomTitle;
		}
		else
		{
			// The title shows the node number one-based, so node 0 reads 1.
			popUpTitle.text = LocalisationManager.Instance.GetTextByKey(TITLE_LOCALISATION_KEY).Replace("%tag_target%", (CurrentNode + 1).ToString());
		}
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately=false, float delay = 0.0f, bool callInvokes = true)
	{
		// The caller's onFinished is not passed on. base.Hide receives only this callback, which
		// destroys the camera and the model under it.
		Action<GUIControl> tempAction = delegate(GUIControl guiControl)
		{
			Destroy(currentCamera);
		};
		
		if (CustomReward != null)
		{
			// The reward is granted on every Hide call, before base.Hide is called.
			CustomReward.CollectReward();
		}
		else
		{
			SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CollectReward(CurrentNode, CurrentReward);
		}

		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsTimeToCollectReward = false;

		base.Hide(tempAction, immediately, delay, callInvokes);
	}

	private void SetUpText(string message, string iconName, bool isIconHidden)
	{
		rewardValue.IsIconHidden = isIconHidden;

		if (!isIconHidden)
		{
			rewardValue.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Game, iconName);
		}

		rewardValue.SetPrice(message);
		Vector3 rewardSize = rewardValue.PriceLabel.rectTransform.sizeDelta;
		rewardSize.x = rewardValue.ControlSize;
		// The background takes the control's width plus 100 and the label's height; a control 220
		// wide gives a 320-wide background.
		rewardValueBack.dimensions = new Vector2(rewardSize.x + TEXT_BOUNDS_ADDITIONAL_X_SIZE, rewardSize.y);
	}
}
