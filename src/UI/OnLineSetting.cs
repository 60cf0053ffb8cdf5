using System;
using System.Collections.Generic;
using System.Reflection;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Remote switches of the game. The values downloaded last are kept in the prefs; without them the defaults below stand.
/// There is no settings server here: a download fails and the current settings stay.
/// </summary>
public class OnLineSetting
{
	private const string PLAY_DATA_KEY = "OnLineSettingPlayData";

	public static readonly OnLineSetting instance = new OnLineSetting();

	public bool IosSettingShow = true;
	public bool SecondConfirmation = true;
	public bool SecondConfirmationGift = true;
	public bool RedeemCode;
	public bool ShowDebugConsole;
	public bool ShowBBS;
	public bool QuestionaireOn;
	public bool FeedbackOn;
	public bool PlayyerNameON = true;
	public bool OpenScreenRecord;
	public bool OpenLive;
	public bool DaillyState = true;
	public string FacebookSharePicUrl = "http://localhost/share.png";
	public string SumbitPhoneCardTips = string.Empty;
	public int freeEnergy = 40;
	public int endlessEnergy;

	public int FreeEnergy()
	{
		return freeEnergy;
	}

	public int EndlessEnergy()
	{
		return endlessEnergy;
	}

	// applies the settings saved from the last download
	public void ReadPlayData()
	{
		string json = CustomPlayerPrefs.GetString(PLAY_DATA_KEY);
		if (string.IsNullOrEmpty(json))
		{
			return;
		}
		Dictionary<string, object> data = Json.Deserialize(json) as Dictionary<string, object>;
		if (data == null)
		{
			return;
		}
		foreach (KeyValuePair<string, object> pair in data)
		{
			FieldInfo field = GetType().GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
			if (field != null && pair.Value != null)
			{
				field.SetValue(this, Convert.ChangeType(pair.Value, field.FieldType));
			}
		}
	}

	// there is no settings server: the download fails and the current settings stay
	public void DownloadNow(string userId)
	{
		Debug.Log("OnLineSetting: no settings server for user " + userId + ", keeping the current settings");
	}
}
