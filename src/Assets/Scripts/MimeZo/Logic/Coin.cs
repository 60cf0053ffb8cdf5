using UnityEngine;

public class Coin : LevelComponentBase
{
}
