/*
 * A layout cell that owns a render camera and enables it together with the cell and disables it
 * with the cell. RenderCamera reads through the virtual GetCamera, so subclasses can supply a
 * different camera. LateUpdate calls the virtual LocateCamera every frame so subclasses can
 * position it.
 */
using UnityEngine;

public class GUICameraCell : GUILayoutCell
{
	private const float BASE_HEIGHT = 485f; // Basic height of a camera when width = 640 and height = 485  
	private const float BASE_WIDTH  = 640f;
	private const float BASE_FOV    =  36;
	
	[SerializeField]
	protected Camera renderCamera;

	[SerializeField]
	private bool isFovCanBeChanged;
	
	protected virtual void Start() {}
	
    protected virtual void OnEnable()
    {
        if (RenderCamera != null)
            RenderCamera.enabled = true;
    }

    protected virtual void OnDisable()
    {
        if (RenderCamera != null)
            RenderCamera.enabled = false;
    }

	public Camera RenderCamera 
    {
        get { return GetCamera(); }  
        set { renderCamera = value;} 
    }
	
	protected virtual Camera GetCamera()
    {
        return renderCamera;
	}

	protected virtual void LocateCamera()
	{
	}

    private void LateUpdate()
	{
		LocateCamera();
	}
}
