using UnityEngine;

public class ExplosiveLevelComponent : LevelComponentObstacle
{
}
