using UnityEngine;

public class LevelComponentsDataManager : SingletonMonoBehaviour<LevelComponentsDataManager>
{
}
