using UnityEngine;

public class HeadstartPowerup : SingletonMonoBehaviour<HeadstartPowerup>
{
}
