using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RankBoardTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static RankItem Row(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		RankItem row = go.AddComponent<RankItem>();
		foreach (string text in new[] { "textName", "textScore", "textRank" })
		{
			GameObject t = new GameObject(text);
			t.transform.SetParent(go.transform, false);
			TestScene.Set(row, text, t.AddComponent<Text>());
		}
		return row;
	}

	[Fact]
	public void RankPopup_OfflineShowsTheEmptyNoteAndOwnBestScore_ListedRowsNameScoreRank_OwnRowColouredWithOwnName()
	{
		RunObstaclesTests.Game();
		RankPopup popup = null;
		RankItem self = null, template = null;
		Text note = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("RankPopup");
			go.AddComponent<RectTransform>();
			go.SetActive(false);
			popup = go.AddComponent<RankPopup>();
			popup.ID = UIScreens.RankPopup;
			GameObject list = new GameObject("List");
			list.transform.SetParent(go.transform, false);
			list.AddComponent<RectTransform>();
			template = Row("RowTemplate");
			template.gameObject.SetActive(false);
			ListItemScrollView scroll = list.AddComponent<ListItemScrollView>();
			scroll.ItemObj = template.gameObject;
			popup.scrollView = scroll;
			self = Row("Self");
			self.transform.SetParent(go.transform, false);
			note = new GameObject("Note").AddComponent<Text>();
			note.transform.SetParent(go.transform, false);
			TestScene.Set(popup, "textName", note);
			TestScene.Set(popup, "m_selfRank", self);
			TestScene.Set(popup, "buttonClose", new GameObject("Close"));
			TestScene.Set(popup, "colorSelf", Color.yellow);
			TestScene.Set(popup, "colorOther", Color.white);
		});
		Profile.Instance.TopScore = 4200;
		LLParseManagerOURS.Instance.userid = "u2";

		popup.Open(false);
		EngineHost.RunFrames(1);
		Assert.Empty(LLParseManagerOURS.Instance.RankDatas);
		Assert.True(note.gameObject.activeSelf);
		Assert.Equal("4200", TestScene.Get<Text>(self, "textScore").text);
		Assert.Equal(LLParseManagerOURS.Instance.UserNameStr, TestScene.Get<Text>(self, "textName").text);
		popup.CloseAndNoOpenPreWind(false);

		LLParseManagerOURS.Instance.RankDatas = new List<RankData>
		{
			new RankData { nick = "Ann", score = 9000, userId = "u1", head = "Rambo" },
			new RankData { nick = "old", score = 4200, userId = "u2", head = "Rambo" },
		};
		popup.Open(false);
		Assert.False(note.gameObject.activeSelf);
		RankItem[] rows = popup.scrollView.GetComponentsInChildren<RankItem>(true);
		Assert.Equal(2, rows.Length);
		Assert.True(rows[0].gameObject.activeSelf);
		Assert.Equal("1", TestScene.Get<Text>(rows[0], "textRank").text);
		Assert.Equal("Ann", TestScene.Get<Text>(rows[0], "textName").text);
		Assert.Equal("9000", TestScene.Get<Text>(rows[0], "textScore").text);
		Assert.Equal(Color.white, TestScene.Get<Text>(rows[0], "textName").color);
		Assert.Equal("2", TestScene.Get<Text>(rows[1], "textRank").text);
		Assert.Equal(LLParseManagerOURS.Instance.UserNameStr, TestScene.Get<Text>(rows[1], "textName").text);
		Assert.Equal(Color.yellow, TestScene.Get<Text>(rows[1], "textName").color);

		UIHost.Click(TestScene.Get<GameObject>(popup, "buttonClose"));
		Assert.False(popup.IsShow);
	}
}
