// Stand-in for 2D Toolkit's UI (in the studio's extended copy): tk2dUIItem, tk2dUIManager, tk2dUIScrollView, and the
// UISoundType that the studio's tk2dUIItem reports on every click. No touch input is read: the host clicks an item with
// SimulateClick (or UIHost.Click, through IPointerClickHandler), and scrolls a view with ScrollTo. An item's inspector
// wiring (sendMessageTarget and the method names for down, up and click) is sent as tk2d sends it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public enum UISoundType
{
	None,
	Button,
	OkButton,
	CancelButton,
	BackButton,
	MenuButton,
	MissionButton,
	SendChallenge,
	NodeReward,
	SkipSaveMe
}

public class tk2dUIItem : MonoBehaviour, IPointerClickHandler
{
	public static event Action<UISoundType> OnStaticClick;

	public UISoundType soundType;
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";

	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	// tk2d re-links an item to the item above it after a reparent; nothing here depends on that link
	public void UpdateParent()
	{
	}

	// the host's click: an enabled item in an active object, while tk2dUIManager takes input
	public void SimulateClick()
	{
		if (!isActiveAndEnabled || !tk2dUIManager.TakesInput)
		{
			return;
		}
		Send(SendMessageOnDownMethodName);
		Send(SendMessageOnUpMethodName);
		if (OnClick != null)
		{
			OnClick();
		}
		if (OnClickUIItem != null)
		{
			OnClickUIItem(this);
		}
		Send(SendMessageOnClickMethodName);
		if (OnStaticClick != null)
		{
			OnStaticClick(soundType);
		}
	}

	void Send(string methodName)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
		{
			sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		SimulateClick();
	}
}

public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager instance;

	[SerializeField] bool inputEnabled = true;
	[SerializeField] bool lockedForPlayAnimation;

	public static tk2dUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<tk2dUIManager>();
				if (instance == null)
				{
					instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
				}
			}
			return instance;
		}
	}

	internal static bool TakesInput
	{
		get { return instance == null || (instance.inputEnabled && !instance.lockedForPlayAnimation); }
	}

	public bool InputEnabled { get { return inputEnabled; } set { inputEnabled = value; } }
	public bool LockedForPlayAnimation { get { return lockedForPlayAnimation; } set { lockedForPlayAnimation = value; } }
}

public class tk2dUIScrollView : MonoBehaviour
{
	public Transform contentContainer;
	public float contentLength;
	// the background item that takes the drags; the studio's lists turn it off while all their entries fit
	public tk2dUIItem backgroundUIItem;

	public bool BackgroundBtnEnabled
	{
		get { return backgroundUIItem != null && backgroundUIItem.enabled; }
		set { if (backgroundUIItem != null) backgroundUIItem.enabled = value; }
	}

	public event Action OnContentPositionChange;

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	// the host's scroll: the content moves up by `offset` (0 to contentLength) and the view reports it
	public void ScrollTo(float offset)
	{
		Vector3 position = contentContainer.localPosition;
		contentContainer.localPosition = new Vector3(position.x, Mathf.Clamp(offset, 0f, contentLength), position.z);
		if (OnContentPositionChange != null)
		{
			OnContentPositionChange();
		}
	}
}
