/*
 * Fetches the time once from a web endpoint when the object wakes and keeps it as a singleton. It
 * records both the server time and the local clock at that moment, so CurrentTime can advance the
 * server time by the local time that has passed since. Until a reply has been parsed, serverTime
 * keeps its default value, IsTimeValid returns false and CurrentTime returns default(DateTime).
 */
using System;
using System.Collections;
using UnityEngine;

public class NetworkTime : MonoBehaviour
{
    private const string timeURL = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";

	public static NetworkTime Instance;

	private DateTime serverTime, clientTime;


	void Awake()
	{
		Instance = this;

        StartCoroutine(RequestTime());
	}

	public bool IsTimeValid()
	{
		if (serverTime == default(DateTime))
		{
			return false;
		}
		return true;
	}

	public DateTime CurrentTime
	{
		get
		{
			if (IsTimeValid() == false)
			{
				return default(DateTime);
			}

			// Adds the local time elapsed since the fetch to the server time. For example, a fetch
			// 90 seconds ago returns the server time plus 90 seconds.
			return serverTime + (DateTime.Now - clientTime);
		}
	}

    IEnumerator RequestTime()
    {
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.LogError("No network");
			yield break;
		}
		
        WWW www = new WWW (timeURL);
        yield return www;

		string timeStamp = www.text;
		if(string.IsNullOrEmpty(timeStamp) == false)
		{
			// The part of the reply after the first '=' is read, and its first 10 characters are
			// taken as Unix seconds. Shorter values leave the time unset.
			int findInd = timeStamp.IndexOf("=");
			if(findInd != -1)
			{
				char[] splitters = new char[1] {'='};
				string[] splitTexts = timeStamp.Split(splitters);
				string tmpTimeStamp = splitTexts[1];
				if(string.IsNullOrEmpty(tmpTimeStamp) == false)
				{
					if(tmpTimeStamp.Length >= 10)
					{
						string timeStampFormated = tmpTimeStamp.Substring(0, 10);
		        		serverTime = ConvertTime (timeStampFormated);
		        		clientTime = DateTime.Now;
					}
				}
			}
		}
        
    }

    /// <summary>
    /// Appending seven zeros turns seconds into 100-nanosecond ticks. For example, "1000000000"
    /// becomes 10^16 ticks, which is 10^9 seconds, and those are added to the 1970 epoch converted
    /// to local time.
    /// </summary>
    public DateTime ConvertTime(string timeStamp)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        // long.Parse throws if the substring contains anything other than digits.
        long lTime = long.Parse(timeStamp + "0000000");

        TimeSpan toNow = new TimeSpan(lTime);
        return startTime.Add(toNow);
    }
	
}
