/*
 * Places a price label and a currency icon side by side. The label width comes from summing the
 * font's glyph advances. Layout is recomputed in Awake, in SetPrice, and whenever the label's
 * vertices go dirty, through a callback registered while enabled. The anchor selects a centered or
 * a left-aligned layout; other anchors leave positions unchanged. IsIconHidden and IsPriceCrossed
 * toggle the icon and a strike-through image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceWithIcon : MonoBehaviour
{
	[SerializeField]
	private Text priceLabel;

	[SerializeField]
	private Image priceIcon;

	[SerializeField]
	private TextAnchor anchor;

	[SerializeField]
	private Image priceCross;

	[SerializeField]
	private float offset;

	[SerializeField]
	private int debugPrice;

	[SerializeField]
	private bool isIconHidden;

	[SerializeField]
	private bool isPriceCrossed;

	[SerializeField]
	private bool isInverseOrder;

	private Transform cachedTransform;

	private Transform iconTransform;

	private float maxLenghtForText;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	public bool IsIconHidden
	{
		get
		{
			return isIconHidden;
		}
		set
		{
			isIconHidden = value;
			if (isIconHidden)
			{
				// Unity's bool conversion checks that the RectTransform exists before the label is
				// moved to x 0.
				if ((bool)priceLabel.rectTransform)
				{
					priceLabel.rectTransform.SetLocalPositionX(0f);
				}
				priceIcon.gameObject.SetActive(false);
			}
			else
			{
				priceIcon.gameObject.SetActive(true);
			}
		}
	}

	public float ControlSize { get; set; }

	public bool IsPriceCrossed
	{
		get
		{
			return isPriceCrossed;
		}
		set
		{
			isPriceCrossed = value;
			if (priceCross != null)
			{
				priceCross.gameObject.SetActive(isPriceCrossed);
				priceCross.color = priceLabel.color;
				if (isPriceCrossed)
				{
					priceCross.transform.localPosition = priceLabel.transform.localPosition;
					// The strike-through copies the label's color and position and is a quarter of
					// the label width plus 10 wide; a width of 90 gives 25 by 0.5.
					priceCross.rectTransform.sizeDelta = new Vector2(((PriceLabel.rectTransform.sizeDelta.x + 10f) * 0.25f), 0.5f);
				}
			}
		}
	}

	public Text PriceLabel
	{
		get
		{
			return priceLabel;
		}
		set
		{
			priceLabel = value;
		}
	}

	public Image PriceIcon
	{
		get
		{
			return priceIcon;
		}
	}

	private bool IsInverseOrder
	{
		get
		{
			return isInverseOrder;
		}
	}

	public void RepositionForCell(LayoutCellInfo info)
	{
		maxLenghtForText = info.cellRect.width;
	}

	private void Awake()
	{
		UpdatePositions();
	}

	private void OnEnable()
	{
		// Ties the layout to every change of the label's text, including assignments made
		// elsewhere; OnDisable removes the callback.
		priceLabel.RegisterDirtyVerticesCallback(OnValueChanged);
	}

	private void OnDisable()
	{
		priceLabel.UnregisterDirtyVerticesCallback(OnValueChanged);
	}

	public void SetPrice(string price, bool onlyUpdate = false)
	{
		// With onlyUpdate true the text is kept and only the layout is redone.
		if (!onlyUpdate)
		{
			priceLabel.text = price;
		}
		UpdatePositions();
	}

	public void DebugPrice()
	{
		UpdatePositions();
	}

	private void CheckIconTransform()
	{
		if (priceIcon != null)
		{
			iconTransform = priceIcon.transform;
		}
	}

	private void UpdatePositions()
	{
		CheckIconTransform();
		OnValueChanged();
	}

	private void OnValueChanged()
	{
		// With the icon inactive in the hierarchy the label is centered at x 0 and the icon is not
		// moved.
		if (!priceIcon.gameObject.activeInHierarchy)
		{
			priceLabel.rectTransform.SetLocalPositionX(0f);
			return;
		}
		float textX = GetTextX();
		float x = priceIcon.rectTransform.sizeDelta.x;
		// Total width of text, icon and gap.
		float num = textX + x + offset;
		switch (anchor)
		{
		case TextAnchor.MiddleCenter:
			// Centers the text-plus-icon group with the icon on the left; for textX 60, icon 20
			// and offset 4, num is 84, the icon goes to -32 and the label to 12, leaving a gap of
			// 4.
			priceIcon.rectTransform.SetLocalPositionX((num - x) / -2f);
			priceLabel.rectTransform.SetLocalPositionX((num - textX) / 2f);
			break;
		case TextAnchor.MiddleLeft:
			// The label's left edge sits at 0 and the icon follows the text after the offset; for
			// textX 60, icon 20 and offset 4, the label goes to 30 and the icon to 74.
			priceIcon.rectTransform.SetLocalPositionX(textX + offset + x / 2f);
			priceLabel.rectTransform.SetLocalPositionX(textX / 2f);
			break;
		}
	}

	private float GetTextX()
	{
		float num = 0f;
		// Requesting the characters first makes GetCharacterInfo return glyph data at the label's
		// size and style; empty text measures 0.
		priceLabel.font.RequestCharactersInTexture(priceLabel.text, priceLabel.fontSize, priceLabel.fontStyle);
		for (int i = 0; i < priceLabel.text.Length; i++)
		{
			CharacterInfo info;
			priceLabel.font.GetCharacterInfo(priceLabel.text[i], out info, priceLabel.fontSize);
			num += (float)info.advance;
		}
		return num;
	}
}
