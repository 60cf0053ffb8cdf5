using System;
using UnityEngine;

// The publisher SDK (analytics, share, leaderboards, forum, screen recording, live broadcast). It is not present here:
// analytics only log, nothing is installed or supported, and requests answer as failed.
public static class SkyNet
{
	public static bool show_bbs = false;
	public static bool Version_VV = false;
	public static string shareTitle = string.Empty;
	public static string shareMessageIos = string.Empty;
	public static string shareLinkUrl = string.Empty;

	private static void NotAvailable(string call)
	{
		Debug.Log("SkyNet: " + call + " is not available");
	}

	public static string GetVersionName()
	{
		return Application.version;
	}

	public static void OnDlogCustomEvent(string actionId, string key, string value)
	{
		Debug.Log("SkyNet custom event: " + actionId + " " + key + " " + value);
	}

	public static void OnDlogRoundFlow(int battleID, int roundScore, int roundTime, int result, int gold, string extStr1)
	{
		Debug.Log("SkyNet round flow: " + battleID + " score " + roundScore + " time " + roundTime + " result " + result + " gold " + gold + " " + extStr1);
	}

	public static void OnDlogMoneyFlow(int moneyType, int money, int afterMoney, int addOrReduce, int reason, int subReason, string data)
	{
		Debug.Log("SkyNet money flow: type " + moneyType + " " + money + " -> " + afterMoney + " " + addOrReduce + " reason " + reason + "/" + subReason + " " + data);
	}

	public static void SetGamePageString(string page, string extra)
	{
		Debug.Log("SkyNet page: " + page + " " + extra);
	}

	public static void GetProductInfoAll()
	{
		NotAvailable("GetProductInfoAll");
	}

	public static bool isInstalledWeChat()
	{
		return false;
	}

	public static bool isInstalledQQ()
	{
		return false;
	}

	public static void OnWeChatInvite()
	{
		NotAvailable("OnWeChatInvite");
	}

	public static void OnQQShare()
	{
		NotAvailable("OnQQShare");
	}

	public static void ShowGoogleLeaderboard(int score)
	{
		NotAvailable("ShowGoogleLeaderboard");
	}

	public static void PushAccomplishments(string achievementID)
	{
		NotAvailable("PushAccomplishments " + achievementID);
	}

	public static void GetQuestionaireState(Action<bool> callback)
	{
		callback(false);
	}

	public static void showBBS()
	{
		NotAvailable("showBBS");
	}

	public static void ShowBBSPopup()
	{
		NotAvailable("ShowBBSPopup");
	}

	public static void SetBBSPopupFlag(bool flag)
	{
	}

	public static bool enableScreenRecord()
	{
		return false;
	}

	public static void startScreenRecord()
	{
		NotAvailable("startScreenRecord");
	}

	public static void stopScreenRecord()
	{
		NotAvailable("stopScreenRecord");
	}

	public static void _displayRecordingContent()
	{
		NotAvailable("_displayRecordingContent");
	}

	public static void discardScreenRecording()
	{
		NotAvailable("discardScreenRecording");
	}

	public static bool isSupportLive()
	{
		return false;
	}

	public static void BroadcastState()
	{
		NotAvailable("BroadcastState");
	}

	public static void resumeBroadcast()
	{
		NotAvailable("resumeBroadcast");
	}

	public static void enableCamera()
	{
		NotAvailable("enableCamera");
	}

	public static void enableMicrophone()
	{
		NotAvailable("enableMicrophone");
	}
}
