using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InRunHudTests
{
	static DynamicCounter Counter(string name)
	{
		DynamicCounter counter = new GameObject(name).AddComponent<DynamicCounter>();
		TestScene.Set(counter, "counterText", counter.gameObject.AddComponent<Text>());
		return counter;
	}

	[Fact]
	public void Hud_StartsTheRunAtZero_CountsScoreAndCoins_ShowsPointsLeftToTheHighScore_BouncesScoreOnDash()
	{
		TestScene.New();
		Profile.Instance.TopScore = 300;
		Profile.Instance.Gems = 12;
		Profile.Instance.CurrentScore = 50;
		DynamicCounter score = Counter("Score"), high = Counter("HighScore"), coins = Counter("Coins"), gems = Counter("Gems");
		GameObject highObject = new GameObject("HighScoreObj");
		TweenScale scoreBounce = score.gameObject.AddComponent<TweenScale>();
		scoreBounce.beginScale = Vector3.one;
		scoreBounce.endScale = new Vector3(1.5f, 1.5f, 1.5f);
		scoreBounce.duration = 0.1f;
		GameObject go = new GameObject("GameScreen");
		go.SetActive(false);
		GameScreenController hud = go.AddComponent<GameScreenController>();
		TestScene.Set(hud, "scoreCounter", score);
		TestScene.Set(hud, "highScoreCounter", high);
		TestScene.Set(hud, "coinsCounter", coins);
		TestScene.Set(hud, "gemsCounter", gems);
		TestScene.Set(hud, "scoreBounce", scoreBounce);
		TestScene.Set(hud, "coinsBounce", coins.gameObject.AddComponent<TweenScale>());
		TestScene.Set(hud, "highScoreObj", highObject);
		TestScene.Set(hud, "avatarName", new GameObject("Name").AddComponent<Text>());
		go.SetActive(true);
		Text scoreText = TestScene.Get<Text>(score, "counterText");
		Assert.Equal("0", scoreText.text);
		Assert.Equal("12", TestScene.Get<Text>(gems, "counterText").text);
		Assert.False(highObject.activeSelf);
		Assert.Equal(LLParseManagerOURS.Instance.UserNameStr, TestScene.Get<Text>(hud, "avatarName").text);

		Profile.Instance.CurrentScore = 120;
		Profile.Instance.CurrentCoins = 7;
		EngineHost.RunFrames(30);
		Assert.Equal("120", scoreText.text);
		Assert.Equal("7", TestScene.Get<Text>(coins, "counterText").text);
		Assert.True(highObject.activeSelf);
		Assert.Equal("180", TestScene.Get<Text>(high, "counterText").text);
		Profile.Instance.CurrentScore = 301;
		Assert.False(highObject.activeSelf);

		NotificationCenter.Invoke(Ability.ON_ACTIVATED_KEY + AbilityType.Dash);
		EngineHost.RunFrames(10);
		Assert.Equal(1.5f, score.transform.localScale.x, 3);
		go.SetActive(false);
		score.transform.localScale = Vector3.one;
		NotificationCenter.Invoke(Ability.ON_ACTIVATED_KEY + AbilityType.Dash);
		EngineHost.RunFrames(10);
		Assert.Equal(1f, score.transform.localScale.x, 3);
	}
}
