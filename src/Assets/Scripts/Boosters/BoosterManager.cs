using UnityEngine;

public class BoosterManager : SingletonMonoBehaviour<BoosterManager>
{
}
