/*
 * Shows the player's current name and avatar and lets them submit a new name. Open fills the name
 * from the login profile and remembers it as oldName; the close button restores that name to the
 * label before closing, while the change button submits a non-empty, different name and closes.
 * When the static submit-success event fires, oldName is cleared and the shown name is stored as
 * the changed name.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class NameChangePopup : BaseUI
{
	[SerializeField]
	private InputField textNameInput;
	[SerializeField]
	private Text textName;
	[SerializeField]
	private RawImage imageHead;
	[SerializeField]
	private GameObject buttonChangeName;
	[SerializeField]
	private GameObject buttonClose;
	/// <summary>
	/// Name shown at Open; set to null after a successful submit so closing no longer reverts the
	/// label.
	/// </summary>
	private string oldName;
	
	void Start()
	{
		textName.text = LLParseManagerOURS.Instance.UserNameStr;
		UIEventListener.Get(buttonChangeName).onClick +=OnChangeName;
		UIEventListener.Get(buttonClose).onClick+=onClick;
		Profile.Instance.HasChangeName=true;
		LLParseManagerOURS.SubmitUserNameSuccess +=SubmitNameSuccess;
	}
	private void SubmitNameSuccess()
	{
		oldName=null;
		LLParseManagerOURS.Instance.UserNameChange=textName.text;
	}
	public void OnValueChanged(string name)
	{
	}
	public void OnEndEdit(string name)
	{
	}
	private void onClick(GameObject go)
	{
		// A null oldName means the submit already succeeded, so the submitted name is left in
		// place.
		if(oldName!=null)
		{
			textName.text=oldName;
		}
		CloseAndNoOpenPreWind(true);
	}

    void OnChangeName(GameObject go)
	{
		// An empty name and an unchanged name each open a tip dialog and leave the popup open;
		// only a new name is submitted.
		if(!string.IsNullOrEmpty(textName.text))
		{
			if(!LLParseManagerOURS.Instance.UserNameStr.Equals(textName.text))
			{
				LLParseManagerOURS.Instance.SubmitUserName(textName.text);
				CloseAndNoOpenPreWind(true);
			}
			else
			{
				UIManager.Instance.OpenDialog("gui.dialog.changeName.tip.same", "gui.DialogPopup.title", "OK", null, DialogMood.Common, DialogType.other, null);
			}
		}
		else
		{
			UIManager.Instance.OpenDialog("gui.dialog.changeName.tip.null", "gui.DialogPopup.title", "OK", null, DialogMood.Common, DialogType.other, null);
		}
	}
	public override void UpdateUI() { }

	public override void Open (bool isClosePreScreen = false)
	{
		base.Open (isClosePreScreen);

		WeChatLoginSuccess();
	}
	void WeChatLoginSuccess()
	{
		// Sets both the label and oldName to the stored name, resetting any unsaved edit on each
		// open.
		this.textName.text=oldName=LLParseManagerOURS.Instance.UserNameStr;
		WeChatManager.LoadAvatar((Texture)=>
		{

				if (Texture != null)
				{
					imageHead.texture=Texture;
				}

	    }, LLParseManagerOURS.Instance.Headimgurl, true);
		}

	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind (isSetCurrent);
	}
}
