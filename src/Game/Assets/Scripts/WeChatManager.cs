using System;
using UnityEngine;

// WeChat sign-in. There is no WeChat app or SDK here: a login attempt answers with WeChatLoginFail and nobody is signed in.
public static class WeChatManager
{
	public static event Action WeChatLoginSuccess;
	public static event Action WeChatLoginFail;

	public static bool IsLoginWeChat { get; private set; }
	public static string CurrentWeChatUserName { get; private set; }
	public static string CurrentWeChatUserIconUrl { get; private set; }

	public static void WeChatLogin()
	{
		Debug.Log("WeChatManager: WeChat is not available, not signed in");
		if (WeChatLoginFail != null)
		{
			WeChatLoginFail();
		}
	}

	public static void AutoChatLogin()
	{
		if (!IsLoginWeChat)
		{
			WeChatLogin();
		}
	}

	public static void LoadAvatar(Action<Texture> resultDelegate, string iconUrl, bool keepInCache)
	{
		TextureCache.LoadTextureAsync(iconUrl, TextureDataSource.WWW, TextureFormat.RGB24, false, (Texture2D texture) =>
			{
				resultDelegate(texture);
				if (!keepInCache)
				{
					TextureCache.UnloadTexture(iconUrl);
				}
			});
	}
}
