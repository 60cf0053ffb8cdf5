/*
 * Friend-request row in the message list. UpdateData copies the preset texture and name into the
 * UI. Handling the row removes it from the popup's list and destroys it. LoadAvatar fetches the
 * icon from the server when an icon name is set, and otherwise uses a default avatar.
 */
using UnityEngine;
using UnityEngine.UI;
public class MessageFriendsItem : MessageItemBase
{
	[SerializeField]
	private RawImage icoRawImage;
	[HideInInspector]
	public Texture2D icoTexture2D;
	[SerializeField]
	private Text nameText;
	[HideInInspector]
	public string nameString;
	public string FriendIconUrl;
	public Texture2D Avatar;

	public override void UpdateData()
	{
		base.UpdateData();
		icoRawImage.texture = icoTexture2D;


		nameText.text = nameString;
	}


	void OnNeglect()
	{
		Destroy(this.gameObject);
		if (messagePopup)
		{
			messagePopup.messageListData.Remove(this);
		}
	}

	/// <summary>
	/// The base call removes the row from messageListData before destruction.
	/// MessagePopup.OnBatchProcess relies on that removal.
	/// </summary>
	public override void OnItemEvent()
	{
		base.OnItemEvent();
		//暂时点击直接消失
		Destroy(this.gameObject);
	}

	public void LoadAvatar(System.Action<Texture2D> resultDelegate)
	{
		// With no icon name and an avatar already set, the callback is not invoked.
		if (string.IsNullOrEmpty(this.FriendIconUrl))
		{
			if (Avatar != null)
				return;
			this.Avatar = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;
			resultDelegate(this.Avatar);
		}
		else
		{
			// A null download result falls back to the default avatar, unless an avatar is already
			// set.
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
