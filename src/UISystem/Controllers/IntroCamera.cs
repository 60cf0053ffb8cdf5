/*
 * Rescales the field of view once by the screen's height-to-width ratio, divided by 1.775.
 */
using UnityEngine;

public class IntroCamera : MonoBehaviour 
{
	void Awake ()
    {
        Camera camera = GetComponent<Camera>();
        camera.fieldOfView = camera.fieldOfView / 1.775f * ((float)Screen.height / (float)Screen.width);
	}
}
