using UnityEngine;

public class DecorFogSwitch : MonoBehaviour
{
}
