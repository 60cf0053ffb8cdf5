using UnityEngine;

public class Trail : MonoBehaviour
{
}
