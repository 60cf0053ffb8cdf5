/*
 * Before each cull of the camera on the same object, copies its camera-to-world and
 * world-to-camera matrices to ShaderExtension, so they match that camera every frame.
 */
using UnityEngine;

public class CameraMatrixSetter : MonoBehaviour {

	Camera sharedCamera;

	void Awake()
	{
		sharedCamera = GetComponent<Camera>();
	}

	void OnPreCull()
	{
		SetCameraMatrix(sharedCamera);
	}

	static void SetCameraMatrix(Camera c)
	{
		ShaderExtension.SetCameraToWorldMatrix(c.cameraToWorldMatrix);
		ShaderExtension.SetWorldToCameraMatrix(c.worldToCameraMatrix);
	}
	
}
