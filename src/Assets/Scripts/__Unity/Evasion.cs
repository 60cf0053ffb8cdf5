using UnityEngine;

public class Evasion : MonoBehaviour
{
}
