/*
 * Stores the device gyroscope attitude as a calibration reference and keeps a hidden helper
 * transform that is not saved with the scene. Setting IsGyroActive recalibrates and resets that
 * helper's rotation, so Awake must have run first.
 */
using System;
using UnityEngine;

public class GyroController : MonoBehaviour
{
	private Quaternion calibrationGyro;

	private Transform sampleGOTransform;

	private bool isGyroActive;

	public bool IsGyroActive
	{
		get
		{
			return isGyroActive;
		}
		set
		{
			isGyroActive = value;
			Reset();
			sampleGOTransform.rotation = Quaternion.identity;
		}
	}

	public event Action<float, float> OnGyroUpdate;

	private void Awake()
	{
		GameObject obj = new GameObject("GyroRotation");
		obj.hideFlags = HideFlags.HideAndDontSave;
		sampleGOTransform = obj.transform;
	}

	private void Reset()
	{
		calibrationGyro = Input.gyro.attitude;
	}

	private static Quaternion ConvertRotation(Quaternion q)
	{
		return new Quaternion(q.x, q.y, 0f - q.z, 0f - q.w);
	}
}
