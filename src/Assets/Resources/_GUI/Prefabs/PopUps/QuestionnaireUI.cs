/*
 * Questionnaire screen that submits answers through QuestionnaireManager and uses IsCanSend to
 * gate repeat sends. The close button slides a confirm panel in with a tween, continue slides it
 * back, and quit opens the map screen. The improper-text event, subscribed on Open and removed on
 * close, re-allows sending.
 */
using System.Collections;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class QuestionnaireUI : BaseUI
{
	/// <summary>
	/// True on Open and after FeedImproperString; after a submit it holds SubmitData's return
	/// value.
	/// </summary>
	private bool IsCanSend=true;

	[SerializeField]
	private GameObject doneButton;
	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
	private GameObject continueButton;
	[SerializeField]
	private GameObject quitButton;
	[SerializeField]
	public UITweenPosition closeTweenPosition;
	[SerializeField]
	private UITweenColor imageTweenColor;
	[SerializeField]
	private UITweenColor textTweenColor;
	public override void Open (bool isClosePreScreen = false){
		base.Open (isClosePreScreen);
		IsCanSend=true;
		LLParseManagerOURS.FeedImproperString +=FeedImproperString;
	}
	void Start()
	{
		UIEventListener.Get(doneButton).onClick+=OnSubmitData;
		UIEventListener.Get(closeButton).onClick+=OnOpenClose;
		UIEventListener.Get(continueButton).onClick+=OnContinue;
		UIEventListener.Get(quitButton).onClick+=OnQuit;
	}

	private void FeedImproperString()
	{
		IsCanSend=true;
	}

	void OnQuit(GameObject go)
	{
		UIManager.Get (UIScreens.MapUI).Open(true);
	}

	void OnSubmitData(GameObject obj)
		{
		if(IsCanSend)
		{
			// While this is false, further done clicks are ignored.
			IsCanSend=QuestionnaireManager.Instance.SubmitData(obj);
		}
	}

	void OnOpenClose(GameObject obj)
	{
		closeTweenPosition.PlayForward();
	}
	void OnContinue(GameObject obj)
	{
		closeTweenPosition.PlayReverse();
	}

	public override void  UpdateUI ()
	{}

	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind (isSetCurrent);
		// Resets the confirm panel so the next open starts with it hidden.
		closeTweenPosition.PlayReverse();
		LLParseManagerOURS.Instance.GetSortID();
		LLParseManagerOURS.FeedImproperString -=FeedImproperString;
	}
	public void OpenTips()
	{
		StartCoroutine(OpenTipsIEnumerator());
	}
	/// <summary>
	/// Shows both tip tweens and plays them in reverse, waits about one second of frame time, then
	/// plays them forward.
	/// </summary>
	IEnumerator OpenTipsIEnumerator()
	{
		imageTweenColor.gameObject.SetActive(true);
		textTweenColor.gameObject.SetActive(true);
		imageTweenColor.PlayReverse();textTweenColor.PlayReverse();
		float time = 0;
		while (time < 1f) {
			time += Time.deltaTime ;
			yield return 0;
		}
		imageTweenColor.PlayForward();textTweenColor.PlayForward();
		time = 0;
		while (time < 1f) {
			time += Time.deltaTime ;
			imageTweenColor.gameObject.SetActive(false );
			textTweenColor.gameObject.SetActive(false );
			yield return 0;
		}
	}
}
