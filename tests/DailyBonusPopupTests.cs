using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyBonusPopupTests
{
	static GUIDailyReward Cell(int day, out GameObject checkMark, out Text todayTitle, out Text label)
	{
		GUIDailyReward cell = new GameObject("Day" + day).AddComponent<GUIDailyReward>();
		GUICustomizablePanel panel = new GameObject("Panel").AddComponent<GUICustomizablePanel>();
		foreach (string part in new[] { "topPanel", "middlePanel", "bottomPanel" })
			TestScene.Set(panel, part, new GameObject(part).AddComponent<tk2dSprite>());
		TestScene.Set(cell, "panel", panel);
		TestScene.Set(cell, "tweenScale", new GameObject("Tween").AddComponent<UITweenScale>());
		TestScene.Set(cell, "title", new GameObject("Title").AddComponent<Text>());
		TestScene.Set(cell, "todayTitle", todayTitle = new GameObject("TodayTitle").AddComponent<Text>());
		TestScene.Set(cell, "rewardLabel", label = new GameObject("Label").AddComponent<Text>());
		TestScene.Set(cell, "rewardIcon", new GameObject("Icon").AddComponent<Image>());
		Image check = new GameObject("Check").AddComponent<Image>();
		TestScene.Set(cell, "checkMark", check);
		checkMark = check.gameObject;
		TestScene.Set(cell, "dayNumber", day + 1);
		return cell;
	}

	static void Popup(string collected, GameObject[] checks, Text[] today, Text[] labels, out tk2dTextMesh timer, out Transform fill)
	{
		TestScene.NewUIManager();
		PlayerPrefs.SetString("daily.bonus.date", DateTime.Now.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("daily.bonus.level", 1);
		PlayerPrefs.SetString("daily.bonus.collected", collected);
		TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		TestScene.Set(parser, "dailyRewardBonus", new TextAsset("d1,coin,Coins,100\nd2,gem,Gems,5\nd3,ammo,AmmoBooster,2\n"));
		GUIDailyBonusPopup popup = null;
		tk2dTextMesh timerLabel = null;
		Transform fillBar = null;
		EngineHost.Build(() =>
		{
			DailyBonusManager manager = new GameObject("DailyBonusManager").AddComponent<DailyBonusManager>();
			TestScene.Set(manager, "words", new List<string> { "run" });
			TestScene.Set(manager, "rewardKeys", new List<string> { "d1", "d2", "d3" });
			TestScene.Set(new GameObject("SRPopupTouchBlocker").AddComponent<SRPopupTouchBlocker>(), "blocker", new GameObject("Blocker"));
			popup = new GameObject("DailyBonusPopup").AddComponent<GUIDailyBonusPopup>();
			GUIDailyReward[] cells = new GUIDailyReward[3];
			for (int i = 0; i < 3; i++)
				cells[i] = Cell(i, out checks[i], out today[i], out labels[i]);
			TestScene.Set(popup, "guiRepresentations", cells);
			TestScene.Set(popup, "timerLabel", timerLabel = new GameObject("Timer").AddComponent<tk2dTextMesh>());
			GUICustomizableBar bar = new GameObject("Bar").AddComponent<GUICustomizableBar>();
			TestScene.Set(bar, "fill", fillBar = new GameObject("Fill").transform);
			TestScene.Set(popup, "progress", bar);
			TestScene.Set(popup, "lettersCell", new GameObject("Letters").AddComponent<GUILettersCameraCell>());
			popup.gameObject.SetActive(false);
		});
		timer = timerLabel;
		fill = fillBar;
		popup.Show(null, true, 0f, true);
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void Popup_ShowMarksPastDaysDoneTheLevelDayTodayAndLaterDaysDefault_StartShowsTheCountdownAndDayBar()
	{
		GameObject[] checks = new GameObject[3];
		Text[] today = new Text[3], labels = new Text[3];
		tk2dTextMesh timer;
		Transform fill;
		Popup("R", checks, today, labels, out timer, out fill);
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(checks, c => c.activeSelf));
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(today, t => t.gameObject.activeSelf));
		Assert.Equal(new[] { "100", "5", "X2" }, Array.ConvertAll(labels, l => l.text));
		Assert.Equal(1, DailyBonusManager.Instance.DailyBonusLevel);

		DateTime now = DateTime.Now;
		Assert.Matches("^Time left: \\d\\dh \\d\\dm \\d\\ds$", timer.text);
		Assert.InRange(fill.localScale.x, (now.TimeOfDay.TotalSeconds - 5) / 86400f, (now.TimeOfDay.TotalSeconds + 1) / 86400f);
	}

	[Fact]
	public void Popup_WordCompleteMarksTodayDoneAndCountsDownToTheNextBonus()
	{
		GameObject[] checks = new GameObject[3];
		Text[] today = new Text[3], labels = new Text[3];
		tk2dTextMesh timer;
		Transform fill;
		Popup("RUN", checks, today, labels, out timer, out fill);
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(checks, c => c.activeSelf));
		Assert.StartsWith("Next bonus in ", timer.text);
	}
}
