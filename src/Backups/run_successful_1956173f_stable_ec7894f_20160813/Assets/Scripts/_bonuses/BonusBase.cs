using System.Collections.Generic;
using UnityEngine;

public class BonusBase : LevelComponentCollided
{
	private static readonly List<BonusBase> allBonuses = new List<BonusBase>();

	[SerializeField] private AbilityType abilityType;
	[SerializeField] private GameObject pickUpFx;

	public static List<BonusBase> AllBonuses
	{
		get { return allBonuses; }
	}

	public bool IsSpawnedFromChest { get; set; }

	public override void OnCreateFromPool()
	{
		base.OnCreateFromPool();
		if (!allBonuses.Contains(this))
		{
			allBonuses.Add(this);
		}
	}

	public override void OnReturnToPool()
	{
		base.OnReturnToPool();
		IsSpawnedFromChest = false;
		allBonuses.Remove(this);
	}

	private void OnDestroy()
	{
		allBonuses.Remove(this);
	}

	public override void OnTriggerEntered(Collider my, Collider other)
	{
		if (!IsInPool && !IsHidden)
		{
			BonusCollect();
		}
	}

	protected virtual void BonusCollect()
	{
		PlayPickUpFx();
		SingletonMonoBehaviour<AbilityManager>.Instance.GetAbilityOfType(abilityType).IsActived = true;
		SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Collect, 1, MissionKey);
		BonusCollected();
	}

	protected void PlayPickUpFx()
	{
		SoundsManager.Play(SoundKeys.PickUpFx.POWER_UP_TAKE);
		if (pickUpFx != null)
		{
			GameObject fx = ObjectPoolHelper.Clone(pickUpFx);
			fx.transform.parent = CachedTransform.parent;
			fx.transform.position = ActualPosition;
		}
	}

	protected void BonusCollected()
	{
		ObjectPoolHelper.ReturnToPool(gameObject);
	}
}
