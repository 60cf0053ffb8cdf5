using UnityEngine;

public class DestroyPhysicsControl : MonoBehaviour
{
  public void Explode(float pulse, Vector3 direction)
  {
    foreach (CustomPhysicsObject part in GetComponentsInChildren<CustomPhysicsObject>())
    {
      part.Pulse(pulse, direction);
    }
  }
}
