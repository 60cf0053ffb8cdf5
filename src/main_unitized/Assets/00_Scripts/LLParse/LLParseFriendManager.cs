/*
 * Talks to the game server for friend lists and player icons, as a MonoBehaviour that Instance
 * creates on first access. The three recommendation and friend-list requests build a form through
 * GenericNetworkManager and return early unless OnLineSetting.instance.IosSettingShow is set; the
 * Facebook request skips that check. Each reply handler acts only when resultCode is 0 and the
 * JSON code is 200, then passes the list to NewFriendManager or, for Facebook, to LLParseManager.
 * The node request keeps its callback and node number in fields that its reply reads later. Icon
 * handling chains two coroutines: download the image, then post its bytes to the upload endpoint
 * and store the returned file name in CustomPlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;

using System;
using System.Collections.Generic;




public class LLParseFriendManager : MonoBehaviour
{

	/// <summary>
	/// Invoked with no arguments after a Facebook friend reply with code 200 has been processed,
	/// even when that reply held no friends.
	/// </summary>
	public static  System.Action GetFriendData;


	/// <summary>
	/// Lazily creates a new GameObject with this component the first time it is read and returns
	/// that same component on later reads.
	/// </summary>
	public static  LLParseFriendManager Instance {
		get {
			if (null == instance) {
				GameObject mainInstanceGameObject = new GameObject ();
				instance = mainInstanceGameObject.AddComponent<LLParseFriendManager> ();
			}
			return LLParseFriendManager.instance;
		}
	}




	private static LLParseFriendManager instance;
	
	/// <summary>
	/// Set by GetRecommendNodeFriend and read by CallBackRecommendNodeFriend; each new call
	/// overwrites it and nothing clears it.
	/// </summary>
	private System.Action<List<PlayerInfo>> nodeFriendCallBack;



	/// <summary>
	/// 请求三方好友
	/// </summary>
	public void GetThreeSidesFriend()
	{
		// Returns without sending anything when the setting is off, so CallBackUserFriend never
		// runs and NewFriendManager receives no data.
		if(!OnLineSetting.instance.IosSettingShow)
		{
			return;
		}
		GenericNetworkManager.NetworkRequest netRequest =  new GenericNetworkManager.NetworkRequest();
		// userId carries the platform id and userType the language version code, the same userType
		// that GetFacebookFriends sends.
		netRequest.WWWformData.Add("userId",LLParseManagerOURS.Instance.PlatformId); 
		netRequest.WWWformData.Add("userType",LLParseManagerOURS.Instance.LanaguageVersionCode); 

		Debug.LogError("LLParseManagerOURS.Instance.PlatformId:"+LLParseManagerOURS.Instance.PlatformId);
		netRequest.url = GenericNetworkManager.ServerUrl + "/game/readFriendsList";
		netRequest.printResult = true;

		GenericNetworkManager.Instance.GenericAPICall(netRequest,CallBackUserFriend);
	}

	/// <summary>
	/// 推荐三方好友
	/// </summary>
	public void GetRecommendFriend(string _maxScore,string _minScore,string _num)
	{
		if(!OnLineSetting.instance.IosSettingShow)
		{
			return;
		}
		GenericNetworkManager.NetworkRequest netRequest =  new GenericNetworkManager.NetworkRequest();
		// The score bounds and count go into the form exactly as given, with no parsing or range
		// check here.
		netRequest.WWWformData.Add("maxScore",_maxScore); 
		netRequest.WWWformData.Add("minScore",_minScore); 
		netRequest.WWWformData.Add("num",_num); 
		netRequest.url = GenericNetworkManager.ServerUrl + "/game/recommondFriends";
		netRequest.printResult = true;
		
		GenericNetworkManager.Instance.GenericAPICall(netRequest,CallBackRecommendFriend);
	}



	
	/// <summary>
	/// 推荐节点内关卡最高分好友
	/// </summary>
	public void GetRecommendNodeFriend(int _availableNode,System.Action<List<PlayerInfo>> action)
	{
		// When the setting is off this returns before storing action, so that callback is never
		// invoked, not even with an empty list.
		if(!OnLineSetting.instance.IosSettingShow)
		{
			return;
		}
		GenericNetworkManager.NetworkRequest netRequest =  new GenericNetworkManager.NetworkRequest();
		netRequest.WWWformData.Add("availableNode",_availableNode.ToString()); 
		netRequest.url = GenericNetworkManager.ServerUrl + "/game/recommondNodeFriends";
		netRequest.printResult = true;

		// Both fields are read by CallBackRecommendNodeFriend, so they are set before the request
		// goes out; a second call before the first reply arrives replaces them, and the first
		// reply then uses the later node and callback.
		this.nodeFriendCallBack = action;

		this.friendNode = _availableNode;
		
		GenericNetworkManager.Instance.GenericAPICall(netRequest,CallBackRecommendNodeFriend);
	}
	/// <summary>
	/// 获取Facebook好友
	/// </summary>
	public void GetFacebookFriends()
	{
		Debug.Log ("GetFacebookFriends");
		GenericNetworkManager.NetworkRequest netRequest = new GenericNetworkManager.NetworkRequest ();
		List<FacebookUser> friends = FacebookManager.Friends;

		string strFriends = string.Empty;
		// Builds a comma-separated id string with a trailing comma, for example ids 11 and 22 give
		// "11,22,"; with no friends the value stays empty.
		foreach (var f in friends)
		{
			strFriends = strFriends + f.userID + ",";
		}

		netRequest.WWWformData.Add("friendId", strFriends); 
		netRequest.WWWformData.Add("userType", LLParseManagerOURS.Instance.LanaguageVersionCode);

		netRequest.url = GenericNetworkManager.ServerUrl + "/game/friendList";
		netRequest.printResult = true;

		GenericNetworkManager.Instance.GenericAPICall(netRequest,CallBackFacebookFriends);
	}

	private void CallBackUserFriend(GenericNetworkManager.NetworkResult nr)
	{
		// Only a reply with transport resultCode 0 and JSON code 200 reaches NewFriendManager; any
		// other JSON code is dropped without a log.
		if(nr.resultCode == 0)
		{

			Dictionary<string, object> dicData = nr.jsonData;

			ResultType nrDate = new ResultType ();
			nrDate.code = int.Parse(dicData["code"].ToString());
			nrDate.msg = dicData["msg"].ToString();
			
			
			if(nrDate.code == 200)
			{
				
				Dictionary<string, object> data = (Dictionary<string, object>)dicData["data"];
				// The reply nests the entries under data.list as an object array of parsed JSON
				// values.
				object[] dicList = (object[])data ["list"];
				
				NewFriendManager.Instance.GetThreeSidesFriendData(dicList);
				
			}



			
		}
		else
		{
			Globals.DebugError("==========网络异常==========");		
		}
		
	}


	private void CallBackRecommendFriend(GenericNetworkManager.NetworkResult nr)
	{
		// Same checks and data.list shape as CallBackUserFriend; the list goes to
		// GetRecommendFriendData instead.
		if(nr.resultCode == 0)
		{
			
			Dictionary<string, object> dicData = nr.jsonData;
			
			ResultType nrDate = new ResultType ();
			nrDate.code = int.Parse(dicData["code"].ToString());
			nrDate.msg = dicData["msg"].ToString();
			
			
			if(nrDate.code == 200)
			{
				
				Dictionary<string, object> data = (Dictionary<string, object>)dicData["data"];
				object[] dicList = (object[])data ["list"];
				
				NewFriendManager.Instance.GetRecommendFriendData(dicList);
				
			}
			
			
			
			
		}
		else
		{
			Globals.DebugError("==========网络异常==========");		
		}
		
	}

	/// <summary>
	/// Node number from the latest GetRecommendNodeFriend call, used both to store the reply and to
	/// read friends back for the callback.
	/// </summary>
	private int friendNode;

	private void CallBackRecommendNodeFriend(GenericNetworkManager.NetworkResult nr)
	{

		if(nr.resultCode == 0)
		{
			try
			{
				Dictionary<string, object> dicData = nr.jsonData;

				ResultType nrDate = new ResultType ();
				nrDate.code = int.Parse(dicData["code"].ToString());
				nrDate.msg = dicData["msg"].ToString();
				
				
				if(nrDate.code == 200)
				{
					
					Dictionary<string, object> data = (Dictionary<string, object>)dicData["data"];
					object[] dicList = (object[])data ["list"];
					
					NewFriendManager.Instance.GetNodeFriendData(dicList,this.friendNode);
					
				}

				// The callback runs whether or not the code was 200, receiving whatever
				// GetGameStarFriends returns for the stored node with 4 as its second argument; an
				// exception earlier in the try block skips it.
				if (this.nodeFriendCallBack != null)
				{
					this.nodeFriendCallBack (NewFriendManager.Instance.GetGameStarFriends (this.friendNode, 4));
				}
			}
			catch(Exception e)
			{
				Debug.LogError("CallBackRecommendNodeFriend LogError:"+e);
			}
		}
		else
		{
			Globals.DebugError("==========网络异常==========");		
			// A transport failure still invokes the callback with the locally held friends, so
			// callers get an answer in every branch except when an exception is thrown before the
			// callback runs.
			if (this.nodeFriendCallBack != null)
			{
				this.nodeFriendCallBack (NewFriendManager.Instance.GetGameStarFriends (this.friendNode, 4));
			}
		}	
		
	}




	private void CallBackFacebookFriends(GenericNetworkManager.NetworkResult nr)
	{
		Debug.Log ("CallBackFacebookFriends");
		if (nr.resultCode == 0) {
			try
			{
				Dictionary<string, object> dicData = nr.jsonData;
				ResultType nrDate = new ResultType ();
				nrDate.code = int.Parse (dicData ["code"].ToString ());
				if (nrDate.code == 200) {
					nrDate.msg = dicData ["msg"].ToString ();
					// Unlike the other replies, data here is the array itself, each element a
					// dictionary with fbId, topScore and availableNode keys.
					object[] dicList = (object[])dicData ["data"];

					List<LLParseUserPrefs> list = new List<LLParseUserPrefs> ();
					Debug.Log("CallBackFacebookFriends friends.Length = " + dicList.Length);
					for (int i = 0; i < dicList.Length; ++i) {
						LLParseUserPrefs p = new LLParseUserPrefs ();

						string fid = ((Dictionary<string, object>)dicList [i])["fbId"].ToString();
						p.ObjectId = fid;
						Dictionary<string, object> dic = (Dictionary<string, object>)dicList [i];
						string score = dic ["topScore"].ToString ();
						string availableNode = dic ["availableNode"].ToString ();
						Debug.Log ("CallBackFacebookFriends frdId= " + fid);
						Debug.Log ("CallBackFacebookFriends topScore= " + score);
						Debug.Log ("CallBackFacebookFriends fravailableNodedId= " + availableNode);
						// A score or node that fails to parse is logged and that property is left
						// unset, so the friend is still added to the list.
						try
						{
							p.TopScore = int.Parse (score);
                        }
						catch (Exception e1)
						{
							Debug.LogError("-----error:"+e1);
						}


						try
						{
							p.CurrentNode = int.Parse(availableNode);
                        }
						catch (Exception e2)
						{
							Debug.LogError("-----error:"+e2);
						}



						list.Add (p);
					}
					// Recommended friends are cleared and the list passed to UpdateFriendData with
					// false only when at least one entry came back; an empty reply leaves both
					// untouched but still fires GetFriendData.
					if (list.Count > 0) {
                        NewFriendManager.Instance.ClearRecommendFriend();
						SingletonMonoBehaviour<LLParseManager>.Instance.UpdateFriendData (list, false);
					}

					if (LLParseFriendManager.GetFriendData != null) {
						LLParseFriendManager.GetFriendData ();
					}
				}
			}
			catch(Exception e)
			{
				Debug.LogError("CallBackFacebookFriends LogError:"+e);
			}
		} else {
			Debug.Log ("------网络异常------"+nr.resultCode);
		}

	}
	
	/// <summary>
	/// 获取玩家头像
	/// </summary>
	/// <param name="strIconUrl">String icon URL.</param>
	public void LoadPlayerIcon(string strIconUrl)
	{
		Debug.Log ("LoadPlayerIcon LoadPlayerIcon = " + strIconUrl);
		StartCoroutine(GetIconTexture2D(strIconUrl));
	}
	

	/// <summary>
	/// Downloads the icon and, only when there is no error, starts LoadTexture with the raw bytes;
	/// a failed download is dropped without a log.
	/// </summary>
	private IEnumerator GetIconTexture2D(string strIconUrl)
	{
		Debug.Log ("GetIconTexture2D : IconUrl = " + strIconUrl);
		WWW loader = new WWW(strIconUrl);
		// Wait for download
		yield return loader;
		
		if (loader.isDone) 
		{
			Debug.Log ("GetIconTexture2D 222222");
			if (string.IsNullOrEmpty (loader.error)) 
			{
				Debug.Log ("GetIconTexture2D 333333");

				byte[] sss = loader.bytes;
				StartCoroutine (LoadTexture (sss));
			}
		}
	}
	

	IEnumerator LoadTexture(byte[] sss)
	{
		Debug.Log ("LoadTexture upload head to server begin");
		// Waits for the end of the frame before posting the bytes as fileData to the upload
		// endpoint.
		yield return new WaitForEndOfFrame ();
		{
			byte[] bytes2 = sss;
			WWWForm form = new WWWForm ();
			form.AddBinaryData ("fileData", bytes2);
			// EscapeUriString escapes the whole URL, including the server base.
			string u = System.Uri.EscapeUriString(GenericNetworkManager.ServerUrl + "/game/upload");			
			WWW www = new WWW (u, form);
			
			yield return www;
			if (www.isDone) {
				Debug.Log ("LoadTexture upload head to server end");
				if (string.IsNullOrEmpty (www.error)) {
				try
				{
					string textUrl = www.text;
					
					Dictionary<string, object> te = Json.Deserialize<Dictionary<string, object>> (textUrl);
					if (te != null) {
						Dictionary<string, object> nrDate = te;
						ResultType nvData = new ResultType ();
						nvData.code = System.Int32.Parse (nrDate ["code"].ToString ());
						if (nvData.code == 200) {
							
							Dictionary<string, object> returnDate = (Dictionary<string, object>)nrDate ["data"];
							string ShowTextureName = returnDate ["fileName"].ToString ();
							// GameVersionController picks which prefs key stores the returned file
							// name and which user name is sent with it to SubmitUserInfo.
							if (LLParseManagerOURS.Instance.GameVersionController ()) {
								CustomPlayerPrefs.SetString ("PalyerWeChatIcon", ShowTextureName, true);
								LLParseManagerOURS.Instance.SubmitUserInfo (WeChatManager.CurrentWeChatUserName, ShowTextureName);
							} else {
								CustomPlayerPrefs.SetString ("PalyerFacebookIcon", ShowTextureName, true);
								Debug.LogError ("PalyerFacebookIcon:" + ShowTextureName);
								LLParseManagerOURS.Instance.SubmitUserInfo (SingletonMonoBehaviour<LLParseManager>.Instance.CurrentUser.Name, ShowTextureName);
							}
						}
					}
				}
				catch(Exception ex)
				{
					Debug.LogError("LogError:"+ex);
				}
				}

			}			
		}
				
	}


	private string currentPalyerWeChatIcon;
	/// <summary>
	/// Reads the stored value from CustomPlayerPrefs on every access; the backing field only keeps
	/// the last value read.
	/// </summary>
	public string CurrentPalyerWeChatIcon
	{
		get
		{
			currentPalyerWeChatIcon = CustomPlayerPrefs.GetString("PalyerWeChatIcon");
			return currentPalyerWeChatIcon;
		}
	}


	private string currentPalyerFacebookIcon;
	/// <summary>
	/// Same pattern as CurrentPalyerWeChatIcon, reading the key that LoadTexture writes when
	/// GameVersionController returns false.
	/// </summary>
	public string CurrentPalyerFacebookIcon
	{
		get
		{
			currentPalyerFacebookIcon = CustomPlayerPrefs.GetString("PalyerFacebookIcon");
			return currentPalyerFacebookIcon;
		}
	}



	public void StartGetTexture(string _textureUrl,System.Action<Texture2D> resultDelegate)
	{
		StartCoroutine(GetTexture2D(_textureUrl,resultDelegate));
	}

	/// <summary>
	/// Calls resultDelegate exactly once: with the texture on success, with null if
	/// textureNonReadable throws, and with null on a download error.
	/// </summary>
	private IEnumerator GetTexture2D(string _textureUrl,System.Action<Texture2D> resultDelegate)
	{
		WWW loader = new WWW(_textureUrl);
		yield return loader;

		if (loader.isDone && string.IsNullOrEmpty (loader.error)) 
		{
			Texture2D texture = null;
			try
			{
				texture = loader.textureNonReadable;
			}
			catch(Exception ex)
			{
				Debug.LogError("-------Exception-----" + ex);
			}

			resultDelegate(texture);
		}
		else
		{
			resultDelegate(null);
		}

	}
}
