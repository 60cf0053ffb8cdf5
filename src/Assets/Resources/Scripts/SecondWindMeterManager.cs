using UnityEngine;

public class SecondWindMeterManager : SingletonMonoBehaviour<SecondWindMeterManager>
{
}
