using UnityEngine;

public class PropsController : MonoBehaviour
{
}
