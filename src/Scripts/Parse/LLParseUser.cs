using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

// a user of the Parse server; the server is not reachable here, so fetching its prefs answers with an error
public class LLParseUser : LLParseObject
{
    public string username;
    public string Name;
    public string GCObjectID;
    public string gender;
    public int age;
    public string birthday;
    public List<LLParseUserPrefs> Prefs = new List<LLParseUserPrefs>();

    private bool isUserPrefsFetched;

    public Texture UserIcon
    {
        get
        {
            foreach (IUserProfile friend in Social.localUser.friends)
            {
                if (friend.id.Equals(GCObjectID))
                {
                    return friend.image;
                }
            }
            return null;
        }
    }

    public bool IsUserPrefsHasBeenFetched()
    {
        return isUserPrefsFetched;
    }

    public void FetchAsyncUserPrefs(Action action)
    {
        if (Prefs.Count == 0)
        {
            isUserPrefsFetched = true;
            action();
            return;
        }

        LLParseObject.FetchAllInBackground(Prefs.ConvertAll(t => (LLParseObject)t), (LLParseCallbackResult callback) =>
            {
                if (callback.Result != null)
                {
                    Prefs = MiniJSON.Json.Deserialize<List<LLParseUserPrefs>>(callback.Result);
                    isUserPrefsFetched = true;
                    action();
                }
            });
    }

    public LLParseUserPrefs UserPrefsForCurrentDevice()
    {
        string deviceID = DeviceInfo.UUID;
        return Prefs.Find(t => deviceID.Equals(t.DeviceID));
    }

    public bool IsExistUserPrefsForCurrentDevice()
    {
        return UserPrefsForCurrentDevice() != null;
    }

    // prefs are kept in the order they were received: the last one is the newest
    public LLParseUserPrefs LastUserPrefs()
    {
        return Prefs.Count > 0 ? Prefs[Prefs.Count - 1] : null;
    }
}
