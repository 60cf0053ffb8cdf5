using UnityEngine;

public class Shadow : MonoBehaviour
{
}
