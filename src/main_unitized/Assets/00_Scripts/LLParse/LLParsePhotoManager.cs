using System;
using MiniJSON;

/// <summary>
/// The photo wall on the game server: the grades of the photos are kept there, and the reward of a finished photo is
/// given once its waiting time is over.
/// The server is not reachable here: requests fail, no grade loads and no reward is given.
/// </summary>
public class LLParsePhotoManager : SingletonMonoBehaviour<LLParsePhotoManager>
{
	public static event Action GetRewardSuccess;
	// the reward is not ready yet: the seconds left
	public static event Action<double> GetRewardTime;

	// loads the grades saved on the server into PhotoWallManager
	public void PhotoWallData()
	{
		GenericNetworkManager.Instance.GameAPICall("photoWall", LLParseManagerOURS.Instance.Form(), (object data) =>
			{
				CustomPlayerPrefs.SetString(PhotoWallManager.PHOTO_DATAKEY, Json.Serialize(data), true);
				PhotoWallManager.Instance.GetPhotoGradeData();
			});
	}

	public void UpgradePhotoWallData(string photoID, string grades)
	{
		GenericNetworkManager.Instance.GameAPICall("photoUpgrade", LLParseManagerOURS.Instance.Form("photoId", photoID, "grade", grades), null);
	}

	public void PhotoWallDHasReward()
	{
		string photoID = PhotoWallManager.Instance.CurrentPhotoID;
		GenericNetworkManager.Instance.GameAPICall("photoReward", LLParseManagerOURS.Instance.Form("photoId", photoID), (object data) =>
			{
				double secondsLeft = Convert.ToDouble(data);
				if (secondsLeft > 0)
				{
					if (GetRewardTime != null)
					{
						GetRewardTime(secondsLeft);
					}
				}
				else if (GetRewardSuccess != null)
				{
					GetRewardSuccess();
				}
			});
	}
}
