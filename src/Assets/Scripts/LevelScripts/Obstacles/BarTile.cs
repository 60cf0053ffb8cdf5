using UnityEngine;

public class BarTile : LevelComponentObstacle
{
}
