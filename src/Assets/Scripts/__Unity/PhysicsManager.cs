using UnityEngine;

public class PhysicsManager : SingletonMonoBehaviour<PhysicsManager>
{
}
