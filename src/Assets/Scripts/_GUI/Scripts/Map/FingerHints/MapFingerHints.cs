/*
 * Finger hint on the map that, on Start, takes the map controller's main map camera and its
 * transform as its MainCamera and CameraTransform.
 */
using UnityEngine;

public class MapFingerHints : MapPosConverter
{
    [SerializeField] protected Transform fingerTransform;
    [SerializeField] protected UITweenPosition fingerTween;
    [SerializeField] protected int storeOffset = -5;

	public UITweenPosition FingerTween { get { return fingerTween; } }

	private Transform nodeInfoCachedTransform;

    void Start()
	{
		this.MainCamera = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera;
		this.CameraTransform = this.MainCamera.transform;
	}
}
