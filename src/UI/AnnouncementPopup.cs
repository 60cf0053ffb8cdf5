using UnityEngine;
using UnityEngine.UI;

public class AnnouncementPopup : BaseUI
{
	[SerializeField]
	private GameObject buttonClose;
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text contentText;
	[SerializeField]
	private Text dateText;
	[SerializeField]
	private Text signText;

	void Start()
	{
		UIEventListener.Get(buttonClose).onClick += CloseUI;
	}

	// the notice's lines: title, content, and optionally date and signature
	public void SetInfo(string title, string content, string date, string sign)
	{
		titleText.text = title;
		contentText.text = content;
		SetOptional(dateText, date);
		SetOptional(signText, sign);
	}

	private void SetOptional(Text text, string value)
	{
		text.gameObject.SetActive(!string.IsNullOrEmpty(value));
		text.text = value;
	}

	void CloseUI(GameObject go)
	{
		CloseAndNoOpenPreWind(true);
	}

	public override void UpdateUI()
	{
	}
}
