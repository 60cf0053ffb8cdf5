/*
 * Shows the single reward just granted by the daily bonus, reusing the daily bonus popup's timer
 * and calendar. It sizes a row of icon, amount text and padding to fit the reward. It may also
 * render the reward's 3D model through a separately instantiated camera. Assigning
 * CurrentRewardInfo drives all of this through UpdateState, and AfterHideAction destroys that
 * camera once the popup has hidden.
 */
using UnityEngine;

public class GUIDailyRewardPopup : GUIDailyBonusPopup
{
	private const float DAILY_REWARD_POSITION_X = 100f;
	
	[SerializeField]
	private GUILayoutCell rewardAmountNodeCell;

	[SerializeField]
	private GUILayoutCell amountLabelCell;

	[SerializeField]
	private GUILayoutCell amountIconCell;
	
	[SerializeField]
	private tk2dTextMesh rewardDescriptionLabel;
	
	[SerializeField]
	private tk2dSprite rewardDescriptionIcon;
	
	[SerializeField]
	private float rewardDescriptionOffset = 40f;
	
	[SerializeField]
	private GUILayouter layouter;

	[SerializeField]
	private GUICameraCell rewardCell;

	[SerializeField]
	private GameObject cameraPrefab;

	private RewardInfo currentRewardInfo;
	
	private GameObject currentCamera;
	
	public RewardInfo CurrentRewardInfo
	{
		set
		{
			this.currentRewardInfo = value;
			UpdateState();
		}
	}
	
	private void Awake()
	{
		// Always uses the next-timer text. On retina screens it doubles the padding, since the
		// measured text and sprite sizes are doubled there too.
		timerLabelTemplate = NEXT_TIMER_TEMPLATE;

		if (tk2dSystem.IsRetina)
		{
			rewardDescriptionOffset *= 2f;
		}
	}

	private void UpdateState()
	{
		// A null reward leaves the popup as it was.
		if (this.currentRewardInfo == null)
		{
			return;
		}
		
		if (this.currentRewardInfo.type == DailyRewardType.Coins || this.currentRewardInfo.type == DailyRewardType.Gems)
		{
			rewardDescriptionIcon.gameObject.SetActive(true);
			this.rewardDescriptionIcon.SetSprite(this.currentRewardInfo.type == DailyRewardType.Coins ? "coins_store" : "gems_store");
			
			this.rewardDescriptionLabel.text = "+" + this.currentRewardInfo.amount;
			
			// Cell widths come from the rendered text and sprite bounds, halved on retina. For
			// example, off retina a label 80 wide, an icon 40 wide and the default offset of 40
			// give a row of 40 + 80 + 2 * 40 = 200.
			var widthLabel = this.rewardDescriptionLabel.CurrentMeshBounds.size.x;
			amountLabelCell.SizeValue = tk2dSystem.IsRetina ? widthLabel / 2 : widthLabel;

			var widthIcon = this.rewardDescriptionIcon.GetUntrimmedBounds().size.x;
			amountIconCell.SizeValue = tk2dSystem.IsRetina ? widthIcon / 2 : widthIcon;
			
			var allWidth = amountIconCell.SizeValue + amountLabelCell.SizeValue + 2 * this.rewardDescriptionOffset;
			rewardAmountNodeCell.SizeValue = tk2dSystem.IsRetina ? allWidth / 2 : allWidth;
		}
		else
		{
			// Booster rewards show no icon, so the icon cell width is zeroed. Any type other than
			// the three boosters below keeps whatever label text was set before.
			rewardDescriptionIcon.gameObject.SetActive(false);
			amountIconCell.SizeValue = 0;
			if (this.currentRewardInfo.type == DailyRewardType.AmmoBooster)
			{
				this.rewardDescriptionLabel.text = "X" + this.currentRewardInfo.amount + LocalisationManager.Instance.GetTextByKey("gui.dailyreward.bAmmo");
			}
			else if (this.currentRewardInfo.type == DailyRewardType.HeadstartBooster)
			{
				this.rewardDescriptionLabel.text = "X" + this.currentRewardInfo.amount + LocalisationManager.Instance.GetTextByKey("gui.dailyreward.bHeadstart");
			}
			else if (this.currentRewardInfo.type == DailyRewardType.MultiplierBooster)
			{
				this.rewardDescriptionLabel.text = "X" + this.currentRewardInfo.amount + LocalisationManager.Instance.GetTextByKey("gui.dailyreward.bMultiplier");
			}

			var widthLabel = this.rewardDescriptionLabel.CurrentMeshBounds.size.x;
			amountLabelCell.SizeValue = tk2dSystem.IsRetina ? widthLabel / 2 : widthLabel;

			var allWidth = amountIconCell.SizeValue + amountLabelCell.SizeValue + 2 * this.rewardDescriptionOffset;
			rewardAmountNodeCell.SizeValue = tk2dSystem.IsRetina ? allWidth / 2 : allWidth;
		}
		
		DailyRewardConfig config = SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(this.currentRewardInfo.type);
		// Only rewards whose config has a 3D model get a render camera. The model is parented to
		// that camera with the configured local position, rotation and field of view.
		if (config.model3D != null)
		{
			currentCamera = Instantiate(cameraPrefab) as GameObject;
			rewardCell.RenderCamera = currentCamera.GetComponentInChildren<Camera>();
			GameObject obj = Instantiate(config.model3D) as GameObject;
			obj.transform.parent = rewardCell.RenderCamera.transform;
			obj.transform.localPosition = config.popupPosition;
			obj.transform.localRotation = Quaternion.Euler(config.popupRotation);
			rewardCell.RenderCamera.fieldOfView = config.modelRenderCameraFov;

			if (rewardCell.RenderCamera.transform.parent != null)
			{
				rewardCell.RenderCamera.transform.parent.SetLocalPositionX(DAILY_REWARD_POSITION_X);
			}
		}

		// Runs after all cell sizes are set, so the layout uses the new widths.
		this.layouter.UpdateLayout();
	}

	protected override void AfterHideAction()
	{
		if (currentCamera != null)
		{
			// Destroying the camera object also removes the model, which was parented inside its
			// hierarchy.
			Destroy(currentCamera);
		}
		
		base.AfterHideAction();
	}
}
