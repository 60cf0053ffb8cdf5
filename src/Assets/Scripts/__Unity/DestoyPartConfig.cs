using UnityEngine;

[System.Serializable]
public class DestoyPartConfig
{
    public bool IsCollisionDisabled;
    public Vector3 offsetForDirection;
    public float offsetForPulse;
    public Vector3 coofForRotation;
}
