/*
 * Holds the top and bottom screen heights for the camera on this object. Awake looks up the
 * camera, warns if it is missing, and sets the bounds to the full screen height. SetBounds
 * replaces both bounds and can push them to the camera right away.
 */
using UnityEngine;

public class CameraViewPortSetter : MonoBehaviour
{
	[SerializeField]
	private float lowerFilter = 0.1f;
	
	[SerializeField]
	private float topHeight;
	
	[SerializeField]
	private float bottomHeight;
	
	private Camera targetCamera;
	
	private void Awake()
	{
		// Try to get TargetCamera
		targetCamera = GetComponent<Camera>();
			
		if (targetCamera == null)
		{
			targetCamera = GetComponent<Camera>();
			CustomDebug.LogWarning(name + ": TargetCamera not found on this game object!");
		}

        bottomHeight = 0;
		topHeight = ScreenDimentions.Height;
	}

	private void UpdateCamera(bool immediate = false)
	{
	}
	
	private void Update()
	{
		UpdateCamera();
	}

	/// <summary>
	/// Re-enabling the component lets Update keep calling UpdateCamera every frame; immediate
	/// additionally applies the new bounds within this call.
	/// </summary>
	public void SetBounds(float top, float bottom, bool immediate = false)
	{
		topHeight = top;
		bottomHeight = bottom;

		enabled = true;
		if (immediate) 
        {
			UpdateCamera(immediate);
		}
    }
}
