/*
 * Info badge beside a map node that opens the neighbours popup for NodeNumber. SetOffset rotates
 * the badge toward one side, counter-rotates the friend face image so it stays upright, and then
 * calls GetOffset for that side. The badge is active only when IosSettingShow is on, and hiding it
 * through SetAlpha also hides the face image.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNodeInfoController : MapPosConverter 
{
	private const float LEFT_ANGLE = 270f;
	private const float RIGHT_ANGLE = 90f;
	private const float DOWN_ANGLE = 180f;
	private const float NEIGHBOURS_OFFSET = -9f;

	[SerializeField] private Image friendsFaceRenderer;
	public Image FriendsFaceRenderer { get { return friendsFaceRenderer; } }
	[SerializeField] private Button button;

	public int NodeNumber { get; set; }
	public Transform CamerasRootTransform { get; set; }

    void Awake()
    {
        gameObject.SetActive(OnLineSetting.instance.IosSettingShow);
    }

	protected override void OnEnable()
	{
		base.OnEnable();
		button.onClick.AddListener(NeighboursButtonClicked);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		button.onClick.RemoveAllListeners();
	}

	public override void SetOffset (InfoPosition side)
	{
		switch (side)
		{
			case InfoPosition.Left:
		{
			base.gameObject.transform.eulerAngles = new Vector3(0, 0, LEFT_ANGLE);
			// Rotating the face by the negated angle cancels the parent's turn, so a badge at 270
			// with its face at -270 leaves the face at 0.
			friendsFaceRenderer.gameObject.transform.localEulerAngles = new Vector3 (0, 0, -LEFT_ANGLE);
			GetOffset(side);
			break;
		}

			case InfoPosition.Right:
		{
			base.gameObject.transform.eulerAngles = new Vector3(0, 0, RIGHT_ANGLE);
			friendsFaceRenderer.gameObject.transform.localEulerAngles = new Vector3 (0, 0, -RIGHT_ANGLE);
			GetOffset(side);
			break;
		}

			case InfoPosition.Down:
		{
			base.gameObject.transform.eulerAngles = Vector3.zero;
			friendsFaceRenderer.gameObject.transform.localEulerAngles = Vector3.zero;
			GetOffset(side);
			break;
		}

			case InfoPosition.Up:
		{
			// Up turns the badge 180 degrees, a half turn from the unrotated Down case.
			base.gameObject.transform.eulerAngles = new Vector3(0, 0, DOWN_ANGLE);
			friendsFaceRenderer.gameObject.transform.localEulerAngles = new Vector3(0, 0, -DOWN_ANGLE);
			GetOffset(side);
			break;
		}
	}
	}

	protected override void SetAlpha(float timerAlpha, bool isShow)
	{
		base.SetAlpha(timerAlpha, isShow);
		friendsFaceRenderer.gameObject.SetActive(isShow);
	}

	private void NeighboursButtonClicked()
	{
        if (OnLineSetting.instance.IosSettingShow)
        {
            NeighboursPopup neighPopup = UIManager.Get(UIScreens.NeighboursPopup) as NeighboursPopup;
            neighPopup.IniteNeighPopup(this.NodeNumber);
            neighPopup.Open(false);
        }
    }
}
