/*
 * Play button placed over the current node by MapPosConverter. It turns itself off in Awake, and
 * it mirrors its background and button offset to the chosen side.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodePlayButton : MapPosConverter
{
	private const float OFFSET = 94f;

	[SerializeField]
	private Transform background;
	[SerializeField]
	private Transform buttonOffset;
	[SerializeField]
	private Button buttonPlay;

	#region MonobehaviourMethods

	private void Awake()
	{
		gameObject.SetActive(false);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		buttonPlay.onClick.AddListener(PlayButtonClicked);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		buttonPlay.onClick.RemoveListener(PlayButtonClicked);
	}

	#endregion

	public override void GetOffset(InfoPosition side)
	{
		base.GetOffset(side);
		switch (side)
		{
		case InfoPosition.Left:
			background.eulerAngles = new Vector3(0f, 0f, 0f);
			buttonOffset.localPosition = new Vector3(-OFFSET, 0f, 0f);
			break;
		case InfoPosition.Right:
			background.eulerAngles = new Vector3(0f, 0f, 180f);
			buttonOffset.localPosition = new Vector3(OFFSET, 0f, 0f);
			break;
		}
	}

	public static void PlayButtonClicked()
	{
		// Selects the entry for CurrentNode minus one, clamped to 0, so node 5 picks entry 4 and
		// node 0 picks entry 0.
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].LevelSelected();
	}
}
