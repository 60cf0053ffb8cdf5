using UnityEngine;

/// <summary>
/// Class which represents gold reward.
/// </summary>
public class CoinsReward : NodeReward
{
	/// <summary>
	/// Get reward description.
	/// </summary>
	/// <value>The reward description.</value>
	public override string RewardDescription
	{
		// Shows the amount with a leading "+ ", so an Amount of 50 reads "+ 50".
		get
		{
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
			// Popup placement, rotation and camera FOV all come from the daily-bonus config for
			// Coins, so changing that config also changes this popup.
			return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.Coins).popupPosition;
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
			return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.Coins).popupRotation);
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
			return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.Coins).modelRenderCameraFov;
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
			// Prefers the base object and falls back to the Coins popup object, caching whichever
			// is used in rewardObject.
			rewardObject = base.RewardObject;

			if (rewardObject == null)
			{
				rewardObject = UIManager.Instance.NodeRewardPopupObject(NodeRewardType.Coins);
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
			return UIManager.Instance.NodeRewardPopupObject(NodeRewardType.Coins);
		}
	}

	/// <summary>
	/// Collects the reward.
	/// </summary>
	public override void CollectReward()
	{
		base.CollectReward();
		// The balance is raised before logging, so the log records the balance after the reward is
		// added.
		Profile.Instance.Coins += Amount;

		// Dlog
		DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, Amount, Profile.Instance.Coins, 0, 3, DlogManager.CurrentSceneName);
	}
}
