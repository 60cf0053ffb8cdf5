using System.Collections.Generic;
using UnityEngine;

public class Coin : LevelComponentCollided, IMagnetizable
{
	public const float COIN_RADIUS = 0.5f;
	public const float DISTANCE_TO_TRACK = 1f;
	private const float FLY_SPEED = 25f;

	private static readonly List<Coin> allCoins = new List<Coin>();

	public Animation anim;

	private Transform magnetTarget;

	public static List<Coin> AllCoins
	{
		get { return allCoins; }
	}

	public CoinType CurrentCoinType { get; set; }

	public bool PerkCoinTypeIncreased { get; set; }

	public Vector3 CoinPreviousPosition { get; private set; }

	public bool IsMagnetize { get; private set; }

	public Vector3 Position
	{
		get { return CachedTransform.position; }
	}

	public static void ClearMagnetizableCoins()
	{
		foreach (Coin coin in allCoins.ToArray())
		{
			if (coin.IsMagnetize)
			{
				ObjectPoolHelper.ReturnToPool(coin.gameObject);
			}
		}
	}

	public static Rect GetCoinLootSpace(float radius, Vector3 position, Vector3 previousPosition)
	{
		return Rect.MinMaxRect(Mathf.Min(position.x, previousPosition.x) - radius, Mathf.Min(position.z, previousPosition.z) - radius,
			Mathf.Max(position.x, previousPosition.x) + radius, Mathf.Max(position.z, previousPosition.z) + radius);
	}

	public override void OnCreateFromPool()
	{
		base.OnCreateFromPool();
		IsMagnetize = false;
		magnetTarget = null;
		PerkCoinTypeIncreased = false;
		CurrentCoinType = CoinTypeControl.GlobalCoinType;
		CoinPreviousPosition = CachedTransform.position;
		if (!allCoins.Contains(this))
		{
			allCoins.Add(this);
		}
	}

	public override void OnReturnToPool()
	{
		base.OnReturnToPool();
		allCoins.Remove(this);
		GolderRainCoinReset(0f);
	}

	private void OnDestroy()
	{
		allCoins.Remove(this);
	}

	public void Magnetize(Transform target)
	{
		IsMagnetize = true;
		magnetTarget = target;
	}

	public void FlyToBuddy()
	{
		Magnetize(SingletonMonoBehaviour<Actor>.Instance.Chest);
	}

	public void GoldenRainCoinUpdate(float scale, bool isActive)
	{
		anim.transform.localScale = isActive ? Vector3.one * scale : Vector3.one;
	}

	public void GolderRainCoinReset(float scale)
	{
		GoldenRainCoinUpdate(scale, false);
	}

	private void Update()
	{
		CoinPreviousPosition = CachedTransform.position;
		if (IsMagnetize && magnetTarget != null)
		{
			CachedTransform.position = Vector3.MoveTowards(CachedTransform.position, magnetTarget.position, FLY_SPEED * Time.deltaTime);
			if (Vector3.Distance(CachedTransform.position, magnetTarget.position) <= COIN_RADIUS)
			{
				Collect();
			}
		}
	}

	public override void OnTriggerEntered(Collider my, Collider other)
	{
		Collect();
	}

	private void Collect()
	{
		if (IsInPool)
		{
			return;
		}
		Profile.Instance.CurrentCoins += CoinTypeControl.ValueByType(CurrentCoinType);
		SoundsManager.Play(SoundKeys.PickUpFx.COIN_TAKE);
		SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Collect, 1, MissionKey);
		ObjectPoolHelper.ReturnToPool(gameObject);
	}
}
