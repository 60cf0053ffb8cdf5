using UnityEngine;

public class BonusBase : LevelComponentBase
{
}
