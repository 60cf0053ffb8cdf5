using UnityEngine;

public class MonsterTruck : LevelComponentObstacle
{
}
