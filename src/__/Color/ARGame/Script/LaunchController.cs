using UnityEngine;

public class LaunchController : MonoBehaviour
{
}
