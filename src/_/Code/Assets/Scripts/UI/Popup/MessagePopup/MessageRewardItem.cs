/*
 * Reward message row with claim buttons, an optional gun area and gem area, and a claim effect.
 * Claiming removes the row from the popup list and marks the message updated by id. If the gun
 * area is shown and the gun is unbought, claiming also opens a reward UI and purchases the gun.
 * Avatar loading matches the friend row.
 */
using UnityEngine;
using UnityEngine.UI;
public class MessageRewardItem : MessageItemBase
{
	[HideInInspector]
	public string id;
	[SerializeField]
	private RawImage icoRawImage;
	[HideInInspector]
	public Texture2D icoTexture2D;
	[SerializeField]
	private Text awardContentText;
	[HideInInspector]
	public string awardContent;
	[SerializeField]
	private Text nameText;
	[HideInInspector]
	public string nameString;
	[SerializeField]
	public Button getButton;
	[SerializeField]
	public Button haveGetButton;
	[SerializeField]
	private MessageAddEf messageAddEf;
	//蓝布利信息 红钻 
	public GameObject ranboGameObject;
	public GameObject gemGameObject;
	[SerializeField]
	private Text canGetText;
	public string FriendIconUrl;
	public Texture2D Avatar;
	public override void UpdateData()
	{
		base.UpdateData();
		icoRawImage.texture = icoTexture2D;

		nameText.text = nameString;
		awardContentText.text = awardContent;
		canGetText.text = LocalisationManager.Instance.GetTextByKey("gui.messagepopup.YouCanGet");

	}

	/// <summary>
	/// The listener is added on enable and removed on disable, so re-enabling the row never stacks
	/// duplicate handlers.
	/// </summary>
	void OnEnable()
	{
		getButton.onClick.AddListener(OnItemEvent);
	}
	void OnDisable()
	{
		getButton.onClick.RemoveListener(OnItemEvent);
	}


	void OnNeglect()
	{
		Destroy(this.gameObject);
		if (messagePopup)
		{
			messagePopup.messageListData.Remove(this);
		}
	}

	public override void OnItemEvent()
	{
		base.OnItemEvent();
		// The claim effect plays only for Chinese.
		if (LocalisationManager.Instance.languageType == LanguageType.Chinese)
			messageAddEf.Play();
		haveGetButton.gameObject.SetActive(true);
		getButton.gameObject.SetActive(false);
		LLparseMessageManager.Instance.UpdateMessage(id);
		//判断红钻区域是否显示 蓝布利存在 蓝布利没解锁
		Gun gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.Rambo);
		// Grants the gun only when its area is visible in the hierarchy and the gun is not bought.
		if (ranboGameObject.activeInHierarchy && !gun.IsBought)
		{

			Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Heroes_RamBo, 1, null);

			// The level is read before the purchase and written back after, clamped to 1 to 5. For
			// example, level 0 becomes 1 and level 7 becomes 5.
			int originLevel = Mathf.Clamp(gun.Level, 1, 5);
			gun.GunPurchased();
			gun.Level = originLevel;

		}

	}

	public void LoadAvatar(System.Action<Texture2D> resultDelegate)
	{
		// With no icon name and an avatar already set, no callback is made.
		if (string.IsNullOrEmpty(this.FriendIconUrl))
		{
			if (Avatar != null)
				return;
			this.Avatar = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;
			resultDelegate(this.Avatar);
		}
		else
		{
			// A null texture falls back to the default avatar, unless one is already set.
			LLParseFriendManager.Instance.StartGetTexture(GenericNetworkManager.ServerUrl + "/global/upload/" + this.FriendIconUrl, delegate (Texture2D texture)
			{
				if (texture == null)
				{
					if (Avatar != null)
						return;
					Avatar = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;
					resultDelegate(Avatar);
				}
				else
				{
					Avatar = texture;
					resultDelegate(Avatar);
				}
			});
		}
	}
}
