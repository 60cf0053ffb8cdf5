using UnityEngine;

/// <summary>
/// Class which represents energy reward.
/// </summary>
public class EnergysReward : NodeReward 
{
	/// <summary>
	/// Gets reward description.
	/// </summary>
	/// <value>The reward description.</value>
	public override string RewardDescription
	{
		get
		{
			// Shows the amount with a leading "+ ", so an Amount of 5 reads "+ 5".
			return "+ " + Amount;
		}
	}

	/// <summary>
	/// Gets the position of the popup.
	/// </summary>
	/// <value>The position of the popup.</value>
	public override Vector3 PopupPosition
	{
		get
		{
			// Placement, rotation and FOV use the daily-bonus EnergyBooster config, not a
			// node-specific one.
			return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.EnergyBooster).popupPosition;
		}
	}

	/// <summary>
	/// Gets the popup rotation.
	/// </summary>
	/// <value>The popup rotation.</value>
	public override Quaternion PopupRotation
	{
		get
		{
			return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.EnergyBooster).popupRotation);
		}
	}

	/// <summary>
	/// Gets the camera fov.
	/// </summary>
	/// <value>The camera fov.</value>
	public override float CameraFov
	{
		get
		{
			return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.EnergyBooster).modelRenderCameraFov;
		}
	}

	/// <summary>
	/// Gets the reward object.
	/// </summary>
	/// <value>The reward object.</value>
	public override GameObject RewardObject
	{
		get
		{
			// Prefers the base object and falls back to the Energy popup object, caching whichever
			// is used in rewardObject.
			rewardObject = base.RewardObject;

			if (rewardObject == null)
			{
				rewardObject = UIManager.Instance.NodeRewardPopupObject(NodeRewardType.Energy);
			}

			return rewardObject;
		}
	}

	/// <summary>
	/// Gets the node reward popup object.
	/// </summary>
	/// <value>The node reward popup object.</value>
	public override GameObject NodeRewardPopupObject
	{
		get
		{
			return UIManager.Instance.NodeRewardPopupObject(NodeRewardType.Energy);
		}
	}

    public bool HasFreeEnergys { get; set; }

    /// <summary>
    /// Collects the reward.
    /// </summary>
    public override void CollectReward()
	{
		base.CollectReward();
		
		// Energy goes through EnergyManager rather than Profile. The log that follows reads the
		// total after the add, cast to int.
		EnergyManager.Instance.AddEnergyAmount(Amount);

		// Dlog
		DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Energy, Amount, 
						(int) EnergyManager.Instance.EnergyAmount, 0, 3, DlogManager.CurrentSceneName);
	}
}
