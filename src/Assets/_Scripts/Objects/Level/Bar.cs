using UnityEngine;

public class Bar : LevelComponentObstacle
{
}
