/*
 * Spawns coins one by one with delays instead of all at once. Each coin is scheduled after
 * delayBeforeCoinsSpawn plus its z distance from firstCoinPosition times delayBetweenCoinsSpawn.
 * Each spawned coin plays coinSpawnAnimation first. A coroutine then starts its default clip once
 * that animation stops.
 */
using UnityEngine;
using System.Collections;

public class CoinSpawnerWithAnimation : CoinSpawner
{
	[SerializeField]
	private float firstCoinPosition;
	[SerializeField]
	private float delayBeforeCoinsSpawn;
	[SerializeField]
	private float delayBetweenCoinsSpawn;
	[SerializeField]
	private AnimationClip coinSpawnAnimation;

	public override GameObject Spawn()
	{
		float buildUpTime = 0.0f;
		int targetIndfex = 0;
		foreach (var  coinTransofrm in coins)
		{
			// With a 0.5 s base delay, 0.1 s per unit and a coin at z 10 with the first at 0, the
			// coin's delay is 0.5 + 10 × 0.1 = 1.5 s.
			buildUpTime = delayBeforeCoinsSpawn + Mathf.Abs(coinTransofrm.localPosition.z - firstCoinPosition) * delayBetweenCoinsSpawn;

			// The callback reads the shared counter targetIndfex, not the loop variable. So the
			// nth callback to fire places coins[n], whatever delay it was scheduled with.
			Scheduler.Instance.CallMethodWithDelay(this, () =>
			{
				SpawnCoinAt(CachedTransform.position + new Vector3(coins[targetIndfex].localPosition.x, coins[targetIndfex].localPosition.y, coins[targetIndfex].localPosition.z*CurrentPositionScale));
				targetIndfex++;	
			}, buildUpTime);
		}

		return null;
	}

	/// <summary>
	/// Hides the base method with new. The lambda in this class's Spawn calls this version.
	/// </summary>
	protected new void SpawnCoinAt(Vector3 position)
	{
		var coin = ObjectPoolHelper.Clone(CoinTypeControl.CoinPrefab, false, null).transform;
		coin.position = position;
		coin.localRotation = Quaternion.identity;

		var coinComponent = coin.GetComponent<Coin>();
		coinComponent.anim.enabled = AnimationEnabled;
		
		if (AnimationEnabled)
		{
			coinComponent.anim[coinSpawnAnimation.name].normalizedTime = 0f;
			coinComponent.anim[coinSpawnAnimation.name].speed = 1f;

			if( coinComponent.anim.IsPlaying( coinSpawnAnimation.name ) == false)
			{
				coinComponent.anim.Play(coinSpawnAnimation.name);
			}
		}
		else
		{
			coinComponent.anim.transform.localRotation = Quaternion.identity;
			coinComponent.anim.transform.localPosition = Vector3.zero;
		}

		coin.parent = CachedTransform;
		// Starts the coroutine by name so its argument can be passed.
		StartCoroutine("PlayDefaultAnimation", coinComponent);
	}

	private IEnumerator PlayDefaultAnimation(Coin targetCoin)
	{
		// Waits one frame at a time until the spawn clip stops, then plays the coin's default
		// clip.
		while(targetCoin.anim.IsPlaying( coinSpawnAnimation.name ))
		{
			yield return null;
		}
		targetCoin.anim.Play();
	}
}
