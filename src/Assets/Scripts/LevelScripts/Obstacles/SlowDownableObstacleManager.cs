using UnityEngine;

public class SlowDownableObstacleManager : SingletonMonoBehaviour<SlowDownableObstacleManager>
{
}
