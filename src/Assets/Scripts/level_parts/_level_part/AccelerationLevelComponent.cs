using UnityEngine;

public class AccelerationLevelComponent : LevelComponent
{
}
