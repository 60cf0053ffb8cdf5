using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PhotoWallDataTests
{
	[Fact]
	public void PhotoWall_SumsTheGoldOfAllAndOfTheReachedGrades_ValueOfReachedOnes_RewardsOfFinishedWalls_GradesFromPrefs()
	{
		TestScene.New();
		TestScene.Set(TextParserManager.Instance, "photoWallData", new TextAsset("100001,\"{\"\"maxKinds\"\":2,\"\"maxGrade\"\":2,\"\"rewardGold\"\":500,\"\"rewardGems\"\":5,\"\"rewardTime\"\":60}\"\n"));
		TestScene.Set(TextParserManager.Instance, "photoWallUpgradeData", new TextAsset("100001,\"{\"\"kinds1grade1gold\"\":100,\"\"kinds1grade2gold\"\":200,\"\"kinds2grade1gold\"\":300,\"\"kinds2grade2gold\"\":400,"
			+ "\"\"kinds1grade1value\"\":10,\"\"kinds1grade2value\"\":20,\"\"kinds2grade1value\"\":30,\"\"kinds2grade2value\"\":40}\"\n"));
		PhotoWallManager photos = PhotoWallManager.Instance;
		Assert.Equal(1000, photos.TotalUpGradeGold("100001"));
		Assert.Equal(0, photos.UseUpGradeGold("100001"));
		Assert.Equal(300, photos.UpGradeGold("100001", 2, 1));

		CustomPlayerPrefs.SetString(PhotoWallManager.PHOTO_DATAKEY, "{\"100001\":[2,1]}", true);
		photos.GetPhotoGradeData();
		Assert.Equal(600, photos.UseUpGradeGold("100001"));
		Assert.Equal(60, photos.UseUpGradeValue("100001"));
		Assert.Equal("2,1", photos.GetGradeString("100001"));
		Assert.Equal(1, photos.DollLevel(1));

		Assert.Equal(0, photos.TotalRewardCoins);
		photos.PhotoWallFinish.Add("100001");
		Assert.Equal(500, photos.TotalRewardCoins);
		Assert.Equal(5, photos.TotalRewardGems);
		Assert.Equal(60, photos.PwRewardTime("100001"));
	}
}
