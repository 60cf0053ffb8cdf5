/*
 * Places a group of pooled coins at offsets given by the coins transforms. Update calls TrySpawn
 * once the spawner's z drops below 150, and keeps trying until Spawned is set. Spawn clones one
 * coin per transform and stretches each local z by CurrentPositionScale. That scale is the actor's
 * speed scale or _scale, depending on useActorSpeedScale. Bounds combines the prefab's renderer
 * bounds at each offset, so the coin row can be measured before it spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinSpawner : SinglePrefabLink
{
	private const float ANIMATION_NORMALIZED_TIME = 0.0f;
	private const float ANIMATION_TIME = 2.0f;

	private const float COIN_SPAWN_DISTANCE = 150.0f;

	[SerializeField]
	protected List<Transform> coins;

	public List<Transform> Coins { get { return coins; } set {coins = value;} }
	protected float CurrentPositionScale
	{
		// Chooses the z stretch for coin offsets: the actor's current speed scale, or the
		// inherited _scale.
		get {return useActorSpeedScale ? Actor.Instance.SpeedController.SpeedScale : _scale;}
	}

	[SerializeField]
	private bool useActorSpeedScale;
	[SerializeField]
	protected bool AnimationEnabled = true;

	private void Awake()
	{
		distToSpawn = COIN_SPAWN_DISTANCE;
	}

	protected override void Update()
	{
		if (!Spawned)
		{
			if( CachedTransform.position.z < distToSpawn )
			{
                TrySpawn();
			}
		}
	}

	public override GameObject Spawn()
	{
		
		foreach (var  coinTransofrm in coins)
		{
			// Only z is stretched. A coin at local z 4 with a scale of 1.5 lands 6 units ahead of
			// the spawner.
			SpawnCoinAt(CachedTransform.position + new Vector3(coinTransofrm.localPosition.x, coinTransofrm.localPosition.y, coinTransofrm.localPosition.z*CurrentPositionScale));
		}

		// The coins are separate pooled clones, so no single instance is returned.
		return null;
	}

	public override Bounds Bounds()
	{
		// A default Bounds sits at the origin with zero size, so the result always includes the
		// spawner's own position.
		var bounds = new Bounds();
		
		foreach (var  ct in coins)
		{
			Bounds b = BoundsDataManager.MeshRenderBounds(prefab, true);
			b.center += new Vector3(ct.localPosition.x, ct.localPosition.y, ct.localPosition.z * CurrentPositionScale);

			bounds.Encapsulate(b);
		}

		var extents = bounds.extents;
		// The half-width is capped at 1 however far the coins spread sideways.
		extents.x = Mathf.Min(extents.x, 1.0f);
		bounds.extents = extents;

		return bounds;
	}

	protected virtual void SpawnCoinAt(Vector3 position)
	{
		var coin = ObjectPoolHelper.Clone(CoinTypeControl.CoinPrefab, false, null).transform;
		coin.position = position;
		coin.localRotation = Quaternion.identity;

		var coinComponent = coin.GetComponent<Coin>();
		coinComponent.anim.enabled = AnimationEnabled;

		if (AnimationEnabled)
		{
			// Restarts the coin's clip from its start at speed 2.
			coinComponent.anim[coinComponent.anim.clip.name].normalizedTime = ANIMATION_NORMALIZED_TIME;
			coinComponent.anim[coinComponent.anim.clip.name].speed = ANIMATION_TIME;

			if( coinComponent.anim.IsPlaying( coinComponent.anim.clip.name ) == false)
            {
                coinComponent.anim.Play();
            }
		}
		else
		{
			// With animation off, the animated child is put back to its rest pose.
			coinComponent.anim.transform.localRotation = Quaternion.identity;
			coinComponent.anim.transform.localPosition = Vector3.zero;
		}

		// Parenting makes the coin move with the spawner.
		coin.parent = CachedTransform;
	}
}
