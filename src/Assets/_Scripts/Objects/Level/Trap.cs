/*
 * An obstacle that shows an intact view when reused from the pool and a fatality view after a full
 * hit. Area bullets also apply their full damage here before the base handling runs. A full
 * collision with the player also asks the actor to display it.
 */
using UnityEngine;

public class Trap : LevelComponentObstacle {
    [SerializeField]
    private GameObject fatalityView;

    [SerializeField]
    private GameObject originalView;

    public override void OnCreateFromPool() {
        base.OnCreateFromPool();

        ShowFatality(false);
    }

    public override void OnFullHit() {
        base.OnFullHit();

        ShowFatality(true);
    }

    public override void ApplyDamageByBullet(DamageInfo info) {
        if (info.isAoeDamage) {
            ApplyDamage(info.fullDamage);
        }

        base.ApplyDamageByBullet(info);
    }

    protected override void OnPlayerFullCollision(Collider my, Collider other) {
        base.OnPlayerFullCollision(my, other);
        SingletonMonoBehaviour<Actor>.Instance.DisplayFullCollision(this, HitType);
    }

    /// <summary>
    /// The two views are always set to opposite states.
    /// </summary>
    private void ShowFatality(bool show) {
        fatalityView.SetActive(show);
        originalView.SetActive(!show);
    }
}
