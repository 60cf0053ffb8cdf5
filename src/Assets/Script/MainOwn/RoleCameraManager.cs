/*
 * Passes the serialized role camera to UIManager.Instance on Start.
 */
using UnityEngine;

public class RoleCameraManager : MonoBehaviour {

    [SerializeField]
    Camera roleCamera;
    // Use this for initialization
    void Start()
    {
        UIManager.Instance.roleCamera = roleCamera;
    }
}
