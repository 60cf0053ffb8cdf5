/*
 * Base map-node reward filled from CompleteNodeRewardData, where SetConfigData copies the amount,
 * mystery flag and icon name. Its virtual members supply defaults that subclasses override, such
 * as the description key, popup camera pose, field of view and the object shown in the popup.
 */
using UnityEngine;

public class NodeReward
{
	private const string REWARD_DESC = "gui.popup.nodereward.desc";

	protected GameObject rewardObject;
	protected GUIMapLevelsControllerNew cachedLevelsController;
	
	public int Amount
	{
		get;
		set;
	}

	public bool IsMysteryBox
	{
		get;
		set;
	}
	
	public string RewardSprite
	{
		get;
		set;
	}

	protected GUIMapLevelsControllerNew CachedLevelsController
	{
		get
		{
			if (cachedLevelsController == null)
			{
				cachedLevelsController = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance;
			}

			return cachedLevelsController;
		}
	}

	public virtual string RewardDescription
	{
		get { return REWARD_DESC; }
	}

	public virtual Vector3 PopupPosition
	{
		get { return new Vector3(-0.264f, -1.101f, 5.265f);}
	}

	public virtual Quaternion PopupRotation
	{
		get { return Quaternion.Euler(328f, 18f, 346f); }
	}

	public virtual float CameraFov
	{
		get { return 24f; }
	}

	public virtual GameObject RewardObject
	{
		get 
		{
			// Only mystery-box rewards fetch an object here; others return null unless a subclass
			// sets rewardObject.
			if (rewardObject == null && IsMysteryBox)
			{
				rewardObject = UIManager.Instance.NodeRewardPopupObject(NodeRewardType.MysteryBox);
			}

			return rewardObject;
		}
	}

	public virtual GameObject NodeRewardPopupObject
	{
		get
		{
			// The base type has no popup object, so it logs an error and returns null.
			CustomDebug.LogError("Can't get NodeRewardPopupObject from here!");
			return null;
		}
	}

	public void SetConfigData(CompleteNodeRewardData data)
	{
		Amount = data.amount;
		IsMysteryBox = data.isMysteryBox;
		RewardSprite = data.icon;
	}

	public virtual void CollectReward()
	{
	}
}
