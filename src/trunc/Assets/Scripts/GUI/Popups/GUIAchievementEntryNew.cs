#define ALL_IN_ONE
using UnityEngine; 

/// <summary>
/// One achievement row, reused from the pool, so every call to Initialize must reset all visible
/// state.
/// </summary>
public class GUIAchievementEntryNew : MonoBehaviour 
{
	private const string REWARD_MESSAGE_KEY = "gui.achievement.reward";

	/// <summary>
	/// Title text color in normal state.
	/// </summary>
	[SerializeField]
	private Color titleNormalColor;

	/// <summary>
	/// Title text color in completed state.
	/// </summary>
	[SerializeField]
	private Color titleCompletedColor;

	/// <summary>
	/// Back icon ofthe entry in normal state.
	/// </summary>
	[SerializeField]
	private Color iconBackNormalColor;

	/// <summary>
	/// Back icon ofthe entry in completed state.
	/// </summary>
	[SerializeField]
	private Color iconBackCompletedColor;

	/// <summary>
	/// The icon back.
	/// </summary>
	[SerializeField]
	private tk2dSlicedSprite iconBack;

	/// <summary>
	/// The title.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh title;

	/// <summary>
	/// The description.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh description;

	/// <summary>
	/// The price with icon.
	/// </summary>
	[SerializeField]
	private GUIPriceWithIconNew priceWithIcon;

	/// <summary>
	/// The check mark of completed achievement.
	/// </summary>
	[SerializeField]
	private GameObject checkMark;

	/// <summary>
	/// The layouter.
	/// </summary>
	[SerializeField]
	private GUILayouter layouter;

	/// <summary>
	/// Flag that shows completed achievement
	/// </summary>
	private bool isCompleted;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GUIAchievementEntryNew"/> is completed.
	/// </summary>
	/// <value><c>true</c> if is completed; otherwise, <c>false</c>.</value>
	private bool IsCompleted
	{
		// The check mark and the reward price are mutually exclusive, and the colours follow the
		// completed flag.
		set
		{
			isCompleted = value;

			checkMark.SetActive(value);
			priceWithIcon.gameObject.SetActive(!value);
			if (value)
			{
				iconBack.color = iconBackCompletedColor;
				title.color = titleCompletedColor;
			}
			else
			{
				iconBack.color = iconBackNormalColor;
				title.color = titleNormalColor;
			}
		}
		get
		{
			return isCompleted;
		}
	}

	/// <summary>
	/// Initialize the specified titleParam.
	/// </summary>
	/// <param name="titleParam">Title parameter.</param>
	/// <param name="descrParam">Descr parameter.</param>
	/// <param name="reward">Reward.</param>
	/// <param name="currencyType">Currency type.</param>
	/// <param name="isCompletedParam">If set to <c>true</c> is completed parameter.</param>
	public void Initialize(string titleParam, string descrParam, int reward, InGameCurrencyType currencyType, bool isCompletedParam)
	{
		title.text = titleParam;
		description.text = descrParam;
		IsCompleted = isCompletedParam;

		// Only incomplete achievements fill in a reward; completed ones keep the price hidden.
		if (!IsCompleted)
		{
			// A reward of 50 replaces "%tag_target%" with "50".
			string rewardText = LocalisationManager.Instance.GetTextByKey(REWARD_MESSAGE_KEY).Replace("%tag_target%", reward.ToString());
			// Only Gems uses the gems sprite; every other currency type uses the coins sprite.
			string icon = currencyType == InGameCurrencyType.Gems ? "gems_store" : "coins_store";
			priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Game, icon);
			priceWithIcon.IsIconHidden = false;
			priceWithIcon.SetPrice(rewardText);
		}
	}

	/// <summary>
	/// Sets the size.
	/// </summary>
	/// <param name="sizeParam">Size parameter.</param>
	public void SetSize(Rect? sizeParam)
	{
		// A null size leaves the layouter at its previous size.
		if (sizeParam.HasValue)
		{
			layouter.OccupiedPixels = sizeParam.Value;
		}
	}
}
