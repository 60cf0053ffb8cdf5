using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestionnaireTests
{
	[Fact]
	public void Done_ScrollsToUnansweredRequiredQuestion_ThenSendsTheAnswers()
	{
		TestScene.NewUIManager();
		QuestionnaireManager manager = null;
		QuestionnaireUI ui = null;
		GameObject done = null, tipImage = null;
		Sprite yes = new Sprite { name = "yes" };
		EngineHost.Build(() =>
		{
			ui = new GameObject("QuestionnairePopup").AddComponent<QuestionnaireUI>();
			ui.ID = UIScreens.QuestionnaireUI;
			done = new GameObject("Done");
			TestScene.Set(ui, "doneButton", done);
			TestScene.Set(ui, "closeButton", new GameObject("Close"));
			TestScene.Set(ui, "continueButton", new GameObject("Continue"));
			TestScene.Set(ui, "quitButton", new GameObject("Quit"));
			ui.closeTweenPosition = new GameObject("QuitPanel").AddComponent<UITweenPosition>();
			tipImage = new GameObject("TipImage");
			tipImage.SetActive(false);
			TestScene.Set(ui, "imageTweenColor", tipImage.AddComponent<UITweenColor>());
			TestScene.Set(ui, "textTweenColor", new GameObject("TipText").AddComponent<UITweenColor>());
			GameObject go = new GameObject("Questions");
			go.AddComponent<RectTransform>();
			manager = go.AddComponent<QuestionnaireManager>();
			manager.titleSample = new GameObject("TitleSample").AddComponent<Text>();
			manager.itemSample = new GameObject("ItemSample").AddComponent<Text>();
			manager._lenText = new GameObject("Len").AddComponent<Text>();
			manager.icoTrue = yes;
			manager.icoFalse = new Sprite { name = "no" };
			manager.scrollRect = new GameObject("Scroll").AddComponent<ScrollRect>();
			manager.scrollRect.content = new GameObject("Content").AddComponent<RectTransform>();
			manager.loadIcoGameObject = new GameObject("Loading");
			manager.questionnaireUI = ui;
		});
		ui.Open(false);
		EngineHost.RunFrames(1);
		Assert.Same(manager, QuestionnaireManager.Instance);
		Assert.True(manager.loadIcoGameObject.activeSelf);

		QuestionnaireData question = new QuestionnaireData { _title = "Fun?", _qid = "7", _essential = "1", _answerType = QuestionnaireData.AnswerType.SingleSelect };
		question._Items.Add(new QuestionnaireData.Item { selectType = QuestionnaireData.SelectEnum.Select, data = "Yes" });
		question._Items.Add(new QuestionnaireData.Item { selectType = QuestionnaireData.SelectEnum.Select, data = "No" });
		manager._datas = new List<QuestionnaireData> { question };
		LLParseManagerOURS.Instance.loadDataEnd();
		EngineHost.RunUntil(() => !manager.loadIcoGameObject.activeSelf, 100);
		QuestionnaireBox box = manager.GetComponentInChildren<QuestionnaireBox>();
		Assert.Equal(2, box._chooseImages.Count);
		Assert.Equal(0, manager.AnswerDataLen);

		manager.scrollRect.content.localPosition = new Vector3(0, 500, 0);
		UIHost.Click(done);
		Assert.Equal(-box.transform.FindChild("titleBox").localPosition.y, manager.scrollRect.content.localPosition.y);
		Assert.True(tipImage.activeSelf);
		Assert.True(TestScene.Get<bool>(ui, "IsCanSend"));

		UIHost.Click(box._chooseImages[1].transform.parent.parent.gameObject);
		Assert.Same(yes, box._chooseImages[1].sprite);
		Assert.Equal("1/1", manager._lenText.text);
		int failed = 0;
		LLParseManagerOURS.FeedImproperString += () => failed++;
		UIHost.Click(done);
		EngineHost.RunFrames(1);
		Assert.Equal(1, failed);
	}
}
