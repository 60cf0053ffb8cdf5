using System;
using System.Collections.Generic;
using UnityEngine;

// A Facebook user: read from a Graph API answer ("id", "name", ...) or, when saved, from its own fields.
public class FacebookUser
{
	public static FacebookUser CurrentUser { get; private set; }

	public string userID;
	public string userName;
	public string gender;
	public string birthday;
	public int age;
	public int zoneUnlockGateID = -1;

	public string profilePhotoURL
	{
		get { return FacebookManager.ProfilePhotoURLForUser(userID, false); }
	}

	public FacebookUser(Dictionary<string, object> data, bool isSaved = false)
	{
		userID = Read(data, isSaved ? "userID" : "id");
		userName = Read(data, isSaved ? "userName" : "name");
		gender = Read(data, "gender");
		birthday = Read(data, "birthday");
		DateTime date;
		if (DateTime.TryParse(birthday, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
		{
			age = DateTime.Now.Year - date.Year - (DateTime.Now.DayOfYear < date.DayOfYear ? 1 : 0);
		}
		if (isSaved && data.ContainsKey("zoneUnlockGateID"))
		{
			zoneUnlockGateID = Convert.ToInt32(data["zoneUnlockGateID"]);
		}
	}

	private static string Read(Dictionary<string, object> data, string key)
	{
		object value;
		return data.TryGetValue(key, out value) && value != null ? value.ToString() : null;
	}

	public static void SetCurrentUser(FacebookUser user)
	{
		CurrentUser = user;
	}

	public bool IsUserInfoAvailable()
	{
		return gender != null && birthday != null;
	}

	public void Invite(Facebook.FacebookOnCompleteDelegate sended)
	{
		FacebookManager.InviteToApp(this, sended);
	}

	public void LoadProfilePhoto(Action<Texture> resultDelegate)
	{
		TextureCache.LoadTextureAsync(profilePhotoURL, TextureDataSource.WWW, TextureFormat.RGB24, false, (Texture2D texture) => resultDelegate(texture));
	}
}
