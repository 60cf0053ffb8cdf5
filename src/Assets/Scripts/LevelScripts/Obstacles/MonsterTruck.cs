using UnityEngine;

public class MonsterTruck : LevelComponentObstacle
{
  protected override void OnPlayerFullCollision(Collider my, Collider other)
  {
    base.OnPlayerFullCollision(my, other);
    SingletonMonoBehaviour<Actor>.Instance.DisplayFullCollision(this, HitType);
  }
}
