using UnityEngine;

public class LevelComponentObstacle : LevelComponentCollided
{
}
