using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataFromStartTests
{
	[Fact]
	public void ConfigPricesAndRewards_TheSceneTablesAnswerTheGameKeys()
	{
		TestScene.StartOnMap();
		TextParserManager data = TextParserManager.Instance;
		Assert.Equal(18, GUIMapZoneController.StarsCountToOpenGateForZone(1));
		Assert.Equal(159, GUIMapZoneController.StarsCountToOpenGateForZone(5));
		Assert.Equal(DailyRewardType.Gems, data.GetDailyRewardInfoByKey("daily.day.4").type);
		Assert.Equal(1f, data.GetOfferWeight(OfferType.Gift.ToString()));
		Assert.Equal(new List<float> { 60, 300, 900, 1800 }, data.GetOfferGiftTimeSteps("offer.gift.increasing.steps"));
		Assert.Equal(NodeRewardType.Gems, MapNodeRewardControl.GetRewardParamsFromJson(data.GetNodeRewardsData("Tutorial_Gems")).type);
		EngineHost.Quit();
	}
}
