using UnityEngine;

public class Bar : LevelComponentObstacle
{
    [SerializeField]
    protected int spawnCoinsAfterDestroyAmount;

    protected override void DestroyObstacle(bool isAoeDamage)
    {
        if (IsDestroyed)
        {
            return;
        }
        base.DestroyObstacle(isAoeDamage);
        SpawnCoins();
    }

    protected override void OnPlayerFullCollision(Collider my, Collider other)
    {
        base.OnPlayerFullCollision(my, other);
        SingletonMonoBehaviour<Actor>.Instance.DisplayFullCollision(this, HitType);
    }

    protected void SpawnCoins()
    {
        for (int i = 0; i < spawnCoinsAfterDestroyAmount; i++)
        {
            Coin coin = ObjectPoolHelper.Clone(CoinTypeControl.CoinPrefab).GetComponent<Coin>();
            coin.CachedTransform.position = ActualPosition;
            coin.FlyToBuddy();
        }
    }
}
