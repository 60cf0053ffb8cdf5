using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class which one represents map object with review integration.
/// </summary>
public class ComingSoonReview : MapPosConverter
{
	/// <summary>
	/// Write a review.
	/// </summary>
	[SerializeField]
	private Button writeReview;

	[SerializeField] private Camera mapCamera;
	[SerializeField] private Transform cameraTransform;
	[SerializeField] private Transform offsetCell;
	private Transform cachedOffsetCellTransform;

	private Transform CachedOffsetCellTransform
	{
		get
		{
			if (cachedOffsetCellTransform == null)
			{
				cachedOffsetCellTransform = this.offsetCell;
			}
			return this.cachedOffsetCellTransform;
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();

		// Half the screen width is stored for the base positioning logic.
		screenWidth = ScreenDimentions.Width / 2;
		// Added on enable and removed on disable, so repeated enables don't stack handlers.
		writeReview.onClick.AddListener(WriteReviewClicked);
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();
		writeReview.onClick.RemoveListener(WriteReviewClicked);
	}

	void Awake() {
		gameObject.SetActive (Application.platform != RuntimePlatform.Android);

		// Takes the camera from the map controller singleton, which must already exist when this
		// Awake runs.
		this.MainCamera = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera;
		this.CameraTransform = this.MainCamera.transform;

		gameObject.SetActive (OnLineSetting.instance.IosSettingShow);
	}

	/// <summary>
	/// Handles the write review clicked events.
	/// </summary>
	private void WriteReviewClicked()
	{
		DlogManager.DlogButtonOnClick("Map.WriteReview");
		SwrveActionManager.RateAppAction();
	}

	/// <summary>
	/// Sets next position for component.
	/// </summary>
	protected override void NextPosition()
	{
		// A fixed local position is used regardless of the camera.
		CachedTransform.localPosition = new Vector3(0, 630, 0);
	}
}
