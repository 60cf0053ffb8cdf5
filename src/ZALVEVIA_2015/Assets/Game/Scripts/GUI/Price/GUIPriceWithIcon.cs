using DarkTonic.MasterAudio;
using UnityEngine;

public class GUIPriceWithIcon : GUIControl, ILayoutCellHandler
{
	/// <summary>
	/// The price label.
	/// </summary>
	[SerializeField]
	tk2dTextMesh priceLabel;

	/// <summary>
	/// Icon sprite.
	/// </summary>
	[SerializeField]
	tk2dSprite priceIcon;

	[SerializeField]
	TextAnchor anchor;

	/// <summary>
	/// The offset to Icon.
	/// </summary>
	[SerializeField]
	float offset;

	[SerializeField]
	int debugPrice;

	[Button]
	public string Button = "DebugPrice";

	[SerializeField]
	bool isIconHidden;

	[SerializeField]
	bool isPriceCrossed;

	[SerializeField]
	tk2dSprite priceCross;

	[SerializeField]
	bool isInverseOrder;



	/// <summary>
	/// The cached transform.
	/// </summary>
	private Transform cachedTransform;

	/// <summary>
	/// The icon transform.
	/// </summary>
	Transform iconTransform;

	/// <summary>
	/// Gets the cached transform.
	/// </summary>
	/// <value>The cached transform.</value>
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

	/// <summary>
	/// Gets or sets a value indicating whether the price icon is hidden.
	/// </summary>
	/// <value><c>true</c> if the price icon is hidden; otherwise, <c>false</c>.</value>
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
				// The setter needs priceIcon assigned. It does not re-layout; SetPrice(price,
				// true) does that.
				PriceIcon.gameObject.SetActive(false);
			}
			else
			{
				PriceIcon.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Sets width.
	/// </summary>
	public float ControlSize { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether the price is crossed out.
	/// </summary>
	/// <value><c>true</c> if the price is crossed out; otherwise, <c>false</c>.</value>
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
				// The cross copies the label colour only at the moment this is set.
				priceCross.color = priceLabel.color;

				if (isPriceCrossed)
				{
					priceCross.transform.localPosition = priceLabel.transform.localPosition;
					// Width is (text width + 10) × 0.25. For example, a 90-wide label gives 25 by
					// 0.5.
					priceCross.scale = new Vector2((PriceLabel.CurrentMeshBounds.size.x + 10) * .25f, .5f);
				}
			}
		}
	}

	public tk2dTextMesh PriceLabel
	{
		get { return priceLabel; }
		set { priceLabel = value; }
	}


	public tk2dSprite PriceIcon
	{
		get { return priceIcon; }
	}



	private bool IsInverseOrder
	{
		get { return isInverseOrder; }
	}

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake()
	{
		// Lays out once from the serialized text and icon state.
		UpdatePositions();
	}

	/// <summary>
	/// Sets the price.
	/// </summary>
	/// <param name="price">Price.</param>
	public void SetPrice(string price, bool onlyUpdate = false)
	{
		// With onlyUpdate, the text is kept and only the layout is recomputed.
		if (!onlyUpdate)
		{
			priceLabel.text = price;
		}
		UpdatePositions();
	}

	/// <summary>
	/// Debug control
	/// </summary>
	public void DebugPrice()
	{
		UpdatePositions();
	}

	/// <summary>
	/// Uswes when size of cell is changing
	/// </summary>
	/// <param name="info">Cell info</param>
	public void RepositionForCell(LayoutCellInfo info)
	{
		maxLenghtForText = info.cellRect.width;
	}

	/// <summary>
	/// Sets width.
	/// </summary>
	float maxLenghtForText;

	/// <summary>
	/// Updates transforms
	/// </summary>
	void CheckIconTransform()
	{
		if (priceIcon != null)
			iconTransform = priceIcon.transform;
	}

	/// <summary>
	/// Updates transforms
	/// </summary>
	void UpdatePositions()
	{
		CheckIconTransform();
		// A hidden or missing icon counts as zero size, so no room is left for it.
		Bounds iconBorders = priceIcon == null || IsIconHidden ? new Bounds(Vector3.zero, Vector3.zero) : priceIcon.GetBounds();
		Bounds textBorder = priceLabel.GetBounds();
		float currentTextWidth = PriceLabel.CurrentMeshBounds.size.x + 10;

		// For example, 80-wide text with offset 6 gives 80 + 10 + 6 + 20 = 116.
		ControlSize = currentTextWidth + offset + 20;

		switch (anchor)
		{
			case TextAnchor.MiddleLeft:
				{
					// This branch needs priceIcon assigned, since iconTransform is used without a
					// check.
					if (IsInverseOrder)
					{
						priceLabel.transform.localPosition = new Vector3(-iconBorders.size.x * 0.1f - 0.5f, 0, 0);
						iconTransform.localPosition = new Vector3(ControlSize / 2 + iconBorders.size.x * 0.6f - 1, 0, 0);
					}
					else
					{
						priceLabel.transform.localPosition = new Vector3(ControlSize / 2 + offset / 2 - 0.5f, 0, 0);
						iconTransform.localPosition = new Vector3(-ControlSize / 2 + iconBorders.size.x * 0.7f, 0, 0);
					}
					break;
				}
			case TextAnchor.MiddleCenter:
			default:
				{
					// Direction comes from the icon's current x position, so its starting place in
					// the prefab affects the result.
					float offsetDirection = priceIcon != null ? Mathf.Sign(priceIcon.transform.localPosition.x) : 1f;
					if (priceIcon != null)
						iconTransform.localPosition = new Vector3(textBorder.size.x * 0.5f + iconBorders.size.x * 0.6f * offsetDirection, 0, 0);
					// Nudges the label by 15% of the icon width in that direction, minus 1.
					priceLabel.transform.localPosition = new Vector3(iconBorders.size.x * 0.15f * offsetDirection - 1f, 0, 0);	// For offset
				}
				break;
		}
	}
}
