using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Posts form requests to the game server and hands the JSON answer to a callback. The server address is a setting
/// (environment variable GAME_SERVER_URL, else PlayerPrefs key "GameServerUrl", else this machine).
/// The WWW stand-in has no network, so here every request answers its failure callback.
/// </summary>
public class GenericNetworkManager : SingletonMonoBehaviour<GenericNetworkManager>
{
	public const string SERVER_URL_KEY = "GameServerUrl";
	public const string DEFAULT_SERVER_URL = "http://127.0.0.1:18086";

	public class NetworkRequest
	{
		public string url;
		public Dictionary<string, string> WWWformData = new Dictionary<string, string>();
		public bool printResult;
	}

	public class NetworkResult
	{
		// 0 when the server answered with JSON, otherwise the request failed
		public int resultCode;
		public string error;
		public Dictionary<string, object> jsonData;
	}

	public static string ServerUrl
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url))
			{
				url = PlayerPrefs.GetString(SERVER_URL_KEY, DEFAULT_SERVER_URL);
			}
			return url.TrimEnd('/');
		}
	}

	// a request to /game/<api> of the game server; onSuccess gets the "data" of an answer with code 200, onFail the
	// code of any other answer (-1 when there was none)
	public void GameAPICall(string api, Dictionary<string, string> form, Action<object> onSuccess, Action<int> onFail = null)
	{
		NetworkRequest request = new NetworkRequest();
		request.url = ServerUrl + "/game/" + api;
		request.WWWformData = form;
		GenericAPICall(request, (NetworkResult result) =>
			{
				int code = result.resultCode == 0 && result.jsonData.ContainsKey("code") ? Convert.ToInt32(result.jsonData["code"]) : -1;
				object data;
				if (code != ResultType.SUCCESS_CODE)
				{
					if (onFail != null)
					{
						onFail(code);
					}
				}
				else if (onSuccess != null)
				{
					result.jsonData.TryGetValue("data", out data);
					onSuccess(data);
				}
			});
	}

	public void GenericAPICall(NetworkRequest request, Action<NetworkResult> callback)
	{
		StartCoroutine(Post(request, callback));
	}

	private IEnumerator Post(NetworkRequest request, Action<NetworkResult> callback)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> field in request.WWWformData)
		{
			form.AddField(field.Key, field.Value);
		}
		WWW www = new WWW(request.url, form);
		yield return www;

		NetworkResult result = new NetworkResult();
		result.error = www.error;
		if (string.IsNullOrEmpty(www.error))
		{
			result.jsonData = Json.Deserialize(www.text) as Dictionary<string, object>;
		}
		result.resultCode = result.jsonData != null ? 0 : -1;
		if (request.printResult)
		{
			Debug.Log("GenericNetworkManager " + request.url + " -> " + (result.resultCode == 0 ? www.text : "failed: " + result.error));
		}
		callback(result);
	}
}
