using System;
using UnityEngine;

[Serializable]
public class DailyRewardConfig
{
	public DailyRewardType type;
	public GameObject model3D;
	public Vector3 popupPosition;
	public Vector3 popupRotation;
	public Vector3 popupScale = Vector3.one;
	public float modelRenderCameraFov = 60f;
}
