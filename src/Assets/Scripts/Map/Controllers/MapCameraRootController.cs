/*
 * Moves the map camera root along its local z axis and reports which map zone the camera has
 * reached. SetNextPosition works out a clamped target z and turns off map scrolling, and Update
 * eases the root toward that target, turning scrolling back on once it is within RANGE. Gate
 * triggers are collected when map decor initializes, and each frame in which z changed picks the
 * zone for the map controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Little wrapper for good scale :)
/// </summary>
public class MapCameraRootController : MonoBehaviour
{
	private const int SMALL_SHAKE_ID = 1;
	private const int LARGE_SHAKE_ID = 2;

	[SerializeField] private Animator baseMapCameraAnimator;
	private readonly int ShakeHash = Animator.StringToHash("Shake");
	private readonly int ShakeIdHash = Animator.StringToHash("ShakeId");

	/// <summary>
	/// Если cameraRoot двигается вручную, то эти объекты, будут иметь нулевые localPostion. 
	/// Поэтому от них нужно избавиться.
	/// </summary>
	[SerializeField] private List<Transform> rootLocalPostionChanges;
	private readonly float nodeChangeOffset = -11;

	[SerializeField] private Camera mainMapCamera;
	[SerializeField] private Camera scrollMapCamera;

	[SerializeField] private float speedCoof = 1f;
	/// <remarks>
	/// DO NOT CHANGE!
	/// </remarks>
	[SerializeField] private float minimumCameraPosition = -275f;

	public event Action OnPositionChange;

	private Transform cachedTransform;
	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = this.transform;
			}
			return this.cachedTransform;
		}
	}
	public Camera MainMapCamera
	{
		get
		{
			return mainMapCamera;
		}
	}
	public Camera ScrollMapCamera
	{
		get
		{
			return scrollMapCamera;
		}
	}


	private Vector3 CachedTransformLocalPosition
	{
		get
		{
			return this.CachedTransform.localPosition;
		}

		set
		{
			this.CachedTransform.localPosition = value;
		}
	}

	private Vector3 nextPosition;
	private bool isUpdatingPosition = false;
	private const float RANGE = 0.1f;
	private const string ZOOM_IN = "ZoomIn";
	private const string ZOOM_OUT = "ZoomOut";

	[SerializeField] private Transform keysRoot;
	private List<GateTriggerInfo> gateTriggers = new List<GateTriggerInfo>();
	private List<GateTriggerInfo> GateTriggers
	{
		get
		{
			return gateTriggers;
		}
		set
		{
			gateTriggers = value;
		}
	}
	private GateTriggerInfo lastActiveTriggerInfo = null;
	private Vector3 CachedTransformLocalPositionPrev = Vector3.zero;

	private void OnEnable()
	{
		GUIMapLevelsControllerNew.OnMapDecorInitialize += HandleOnMapDecorInitialize;
		GUIMapLevelsControllerNew.OnMapDecorDestroy += HandleOnMapDecorDestroy;
	}

	private void OnDisable()
	{
		GUIMapLevelsControllerNew.OnMapDecorInitialize -= HandleOnMapDecorInitialize;
		GUIMapLevelsControllerNew.OnMapDecorDestroy -= HandleOnMapDecorDestroy;
	}

	private void Start()
	{
		ResetCameraPosition();
	}

	private void Update()
	{
		// Movement pauses while another screen is current, and scrolling stays disabled until the
		// move finishes.
		if (isUpdatingPosition && UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI)
		{
			if (Mathf.Abs(CachedTransformLocalPosition.z - nextPosition.z) > RANGE)
			{
				// Lerp covers a fraction deltaTime * speedCoof of the remaining distance each
				// frame, so the motion slows near the target; x and y of the target were copied
				// from the current position, so only z changes.
				CachedTransformLocalPosition = Vector3.Lerp(CachedTransformLocalPosition, nextPosition, Time.deltaTime * speedCoof);

				if (OnPositionChange != null)
				{
					OnPositionChange();
				}
			}
			else
			{
				isUpdatingPosition = false;
				SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsScrollEnabled = true;
			}
		}

		UpdateGateTriggers();
	}

	/// <param name="z">Z экрана.</param>
	public bool SetNextPosition(float z, bool immediately)
	{
		float rootPositionOffset = 0;

		foreach (Transform item in rootLocalPostionChanges)
		{
			rootPositionOffset += item.localPosition.z;
		}
		rootPositionOffset += z;
		rootPositionOffset += nodeChangeOffset;

		// Example: listed z values summing to 10 and z = -100 give -100 + 10 - 11 = -101, which is
		// above -275, so the target is -101 and true is returned; z = -300 gives -301, so the
		// target is clamped to -275 and false is returned.
		bool correctPosition = rootPositionOffset > minimumCameraPosition;
		nextPosition = new Vector3(CachedTransformLocalPosition.x, 
									CachedTransformLocalPosition.y, 
									correctPosition ? rootPositionOffset : minimumCameraPosition);

		if (immediately)
		{
			CachedTransformLocalPosition = nextPosition;
		}

		isUpdatingPosition = true;
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsScrollEnabled = false;

		return correctPosition;
	}

	/// <summary>
	/// Zooms the camera "in" or "out".
	/// </summary>
	/// <param name="rule">If set to <c>true</c> rule.</param>
	public void ZoomCameraInOut(bool rule)
	{
		baseMapCameraAnimator.SetTrigger(rule ? ZOOM_IN : ZOOM_OUT);
	}

	/// <summary>
	/// Resets camera position to the initial one
	/// </summary>
	public void ResetCameraPosition() {
		// Making the target equal to the current position means any pending move ends on the next
		// map-screen Update.
		nextPosition = CachedTransformLocalPosition;
	}

	public void SmallShake()
	{
		Shake(SMALL_SHAKE_ID);
	}

	public void LargeShake()
	{
		Shake(LARGE_SHAKE_ID);
	}

	private void Shake(int shakeId)
	{
		baseMapCameraAnimator.SetInteger(ShakeIdHash, shakeId);
		baseMapCameraAnimator.SetTrigger(ShakeHash);
	}

	private void HandleOnMapDecorInitialize()
	{
		GateTriggers = new List<GateTriggerInfo>(keysRoot.gameObject.GetComponentsInChildren<GateTriggerInfo>());
		GateTriggers.Sort((GateTriggerInfo a, GateTriggerInfo b) =>
			{
				Vector3 tpA = a.CachedTransform.TransformPoint(Vector3.zero);
				Vector3 tpB = b.CachedTransform.TransformPoint(Vector3.zero);

				return tpA.z.CompareTo(tpB.z);
			}
		);
		// Sorting by world z ascending and then reversing leaves the list ordered from highest z
		// to lowest, which UpdateGateTriggers relies on.
		GateTriggers.Reverse();
	}

	private void HandleOnMapDecorDestroy()
	{
		GateTriggers.Clear();
	}

	private void UpdateGateTriggers()
	{
		if (CachedTransformLocalPositionPrev.z != CachedTransformLocalPosition.z)
		{
			CachedTransformLocalPositionPrev = CachedTransformLocalPosition;

			Vector3 camPos = CachedTransform.TransformPoint(Vector3.zero);

			foreach (GateTriggerInfo gateTriggerInfo in GateTriggers)
			{
				// Because the list runs from highest z down, the first gate at or below the camera
				// wins: with gates at 100, 50 and 0 and the camera at 60, the gate at 50 is
				// chosen, and a camera below all gates changes nothing.
				if (camPos.z >= gateTriggerInfo.CachedTransform.TransformPoint(Vector3.zero).z)
				{
					// The zone is pushed to the map controller only when the chosen gate differs
					// from the last one.
					if (lastActiveTriggerInfo != gateTriggerInfo)
					{
						lastActiveTriggerInfo = gateTriggerInfo;
						SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.UpdateGUIKeysOnMap(gateTriggerInfo.CurrentZone);
					}

					break;
				}
			}
		}
	}
}
