using UnityEngine;

public class DestroyPhysicsControl : MonoBehaviour
{
}
