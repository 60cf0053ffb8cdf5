/*
 * A chest that, when spawnBonusAfterBulletDestroy is set, offers itself through a static event as
 * a power-up spawn point once destroyed by a bullet, a dash or an explosion. Each pool creation
 * raises the coin count by the current weapon and outfit multipliers. Returning to the pool
 * restores the default captured in Awake. OverridePrefab carries the power-up weights over from an
 * older prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TreasureChest : Bar, IPowerUpLink, INestedPrefab {

    [SerializeField]
    private bool spawnBonusAfterBulletDestroy;

    [SerializeField]
    [Override]
    private List<PowerUpLinkWeight> weights;

    private int defaultSpawnCoinsAmount;

    private FatalityView fatalityView;

    /// <summary>
    /// The FatalityView component is looked up once and cached.
    /// </summary>
    private FatalityView FatalityView {
        get {
            if (fatalityView == null) {
                fatalityView = GetComponent<FatalityView>();
            }

            return fatalityView;
        }
    }

    public static event Action<IPowerUpLink> OnPowerUpCanBeSpawned;

    public bool IsShouldSpawnBonusAfterDestroy {
        get {
            return spawnBonusAfterBulletDestroy;
        }
    }

    public LevelComponentType ForcedType {
        get;
        set;
    }

    public Transform TransformToSpawn {
        get {
            return CachedTransform;
        }
    }

    /// <summary>
    /// Only null counts as having no custom weights; an empty list still counts as custom.
    /// </summary>
    public bool IsContainsCustomWeights {
        get {
            return weights != null;
        }
    }

    public List<PowerUpLinkWeight> Weights {
        get {
            return weights;
        }
    }

    public void OverridePrefab(GameObject oldPrefab) {
        TreasureChest oldChest = oldPrefab.GetComponent<TreasureChest>();
        if (oldChest != null) {
            // The old chest's list object itself is assigned, so both prefabs share one list.
            weights = oldChest.Weights;
        }
    }

    protected override void Awake() {
        base.Awake();
        // The value captured here is what ResetSpawnCoinsAmount restores, undoing the multipliers.
        defaultSpawnCoinsAmount= spawnCoinsAfterDestroyAmount;
    }

    public override void OnCreateFromPool() {
        base.OnCreateFromPool();

        ITreasureChestCoinsMultiplier weapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
        if (weapon != null && weapon.IsTreasureChestCoinsMultiplierEnabled) {
            // The multipliers compound: 10 coins with a 0.5 weapon multiplier become 15, and a 0.5
            // outfit multiplier then makes 15 + 7 = 22.
            ChangeSpawnCoinsAmount(weapon.TreasureChestCoinsMultiplier);
        }

        HeroOutfit outfit = OutfitViewController.Instance.CurrentOutfit;
        if (outfit != null && outfit.IsTreasureChestCoinsMultiplierEnabled) {
            ChangeSpawnCoinsAmount(outfit.TreasureChestCoinsMultiplier);
        }

        FatalityView.IsFatalityActivated = false;
    }

    public override void OnReturnToPool() {
        base.OnReturnToPool();

        // Without this reset, the multipliers would compound again on every reuse from the pool.
        ResetSpawnCoinsAmount();
    }

    public override void ApplyDamageByBullet(DamageInfo info) {
        base.ApplyDamageByBullet(info);
        // A bonus is offered only when the bullet left the chest destroyed.
        if (IsDestroyed) {
            SpawnBonus();
        }
    }

    public override void ProcessDashCollision(bool withPoints = true) {
        base.ProcessDashCollision(withPoints);
        SpawnCoins();
        SpawnBonus();
    }

    public override void ProcessExplosion(Vector3 positionOfDetonation, float explosionCoef) {
        base.ProcessExplosion(positionOfDetonation, explosionCoef);
        SpawnBonus();
    }

    private void ChangeSpawnCoinsAmount(float multiplier) {
        // The added amount is floored, so small multipliers on small counts can add nothing. For
        // example, 3 * 0.2 adds 0.
        spawnCoinsAfterDestroyAmount += Mathf.FloorToInt((float)spawnCoinsAfterDestroyAmount * multiplier);
    }

    private void ResetSpawnCoinsAmount() {
        spawnCoinsAfterDestroyAmount = defaultSpawnCoinsAmount;
    }

    private void SpawnBonus() {
        if (spawnBonusAfterBulletDestroy) {
            FireOnPowerUpCanBeSpawned();
        }
    }

    private void FireOnPowerUpCanBeSpawned() {
        // The null check covers the case where nothing has subscribed.
        if (OnPowerUpCanBeSpawned != null) {
            OnPowerUpCanBeSpawned.Invoke(this);
        }
    }
}
