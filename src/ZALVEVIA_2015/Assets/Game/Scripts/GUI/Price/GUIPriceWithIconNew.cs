using UnityEngine;
using UnityEngine.UI;

public class GUIPriceWithIconNew : MonoBehaviour
{
	/// <summary>
	/// Price text.
	/// </summary>
	[SerializeField]
	Text priceLabel;

	/// <summary>
	/// Icon sprite.
	/// </summary>
	[SerializeField]
	Image priceIcon;

	/// <summary>
	/// The offset to Icon.
	/// </summary>
	[SerializeField]
	float offset;

	[SerializeField]
	int debugPrice;

	[SerializeField]
	bool isIconHidden;

	/// <summary>
	/// The cached Price transform.
	/// </summary>
	Transform priceTransform;

	/// <summary>
	/// The cached Icon transform.
	/// </summary>
	Transform iconTransform;

	[Button]
	public string Button = "DebugPrice";

	/// <summary>
	/// Gets the cached transform.
	/// </summary>
	/// <value>The cached transform.</value>
	public Transform PriceTransform
	{
		get
		{
			if (priceTransform == null)
			{
				// Cached on first use, so priceLabel must be assigned before this is read.
				priceTransform = priceLabel.transform;
			}
			return priceTransform;
		}
	}

	/// <summary>
	/// Gets the cached transform.
	/// </summary>
	/// <value>The cached transform.</value>
	public Transform IconTransform
	{
		get
		{
			if (iconTransform == null)
			{
				// Cached on first use, so priceIcon must be assigned before this is read.
				iconTransform = priceIcon.transform;
			}
			return iconTransform;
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
			ActivateIcon(!value);
		}
	}

	/// <summary>
	/// Sets width.
	/// </summary>
	public float ControlSize { get; private set; }


	public Text PriceLabel
	{
		get { return priceLabel; }
	}

	public Image PriceIcon
	{
		get { return priceIcon; }
	}

	/// <summary>
	/// Raises the start event.
	/// </summary>
	void Start()
	{
		// Serialized values are written to the field directly, not through the setter, so the icon
		// state is applied here.
		ActivateIcon(!IsIconHidden);

		// Runs in Start, so the doubling happens once per component instance.
		if (tk2dSystem.IsRetina)
			offset *= 2f;
	}

	/// <summary>
	/// Sets the price.
	/// </summary>
	/// <param name="price">Price.</param>
	public void SetPrice(string price)
	{
		priceLabel.text = price;

	}

	/// <summary>
	/// Debug control
	/// </summary>
	void DebugPrice()
	{
		ActivateIcon(!IsIconHidden);
		// Shows debugPrice as the label text and reapplies the hidden flag.
		SetPrice(debugPrice.ToString());
	}

	private void ActivateIcon(bool value)
	{
		priceIcon.gameObject.SetActive(value);
	}
}
