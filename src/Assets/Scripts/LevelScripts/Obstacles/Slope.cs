using UnityEngine;

public class Slope : LevelComponent
{
}
