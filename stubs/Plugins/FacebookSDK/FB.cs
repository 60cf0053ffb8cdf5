// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity: FB, FB.Mobile, AccessToken, HttpMethod, the result
// interfaces, FacebookDelegate<T>, Utilities). Facebook is an outside sign-in service that is not rebuilt: Init succeeds,
// nobody is ever logged in (AccessToken.CurrentAccessToken stays null), a login answers "cancelled", and every graph
// call, share, app request and app invite answers through its callback with an error. No network is reached.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; private set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public DateTime ExpirationTime { get; private set; }
	}

	// the one answer this stand-in gives: cancelled, or an error
	class NoSignInResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
	{
		readonly Dictionary<string, object> resultDictionary = new Dictionary<string, object>();

		// error null: the login was cancelled
		public NoSignInResult(string error)
		{
			Error = error;
			Cancelled = error == null;
			if (Cancelled)
			{
				resultDictionary["cancelled"] = true;
			}
			else
			{
				resultDictionary["error"] = error;
			}
			RawResult = global::MiniJSON.Json.Serialize(resultDictionary);
		}

		public string Error { get; private set; }
		public bool Cancelled { get; private set; }
		public string RawResult { get; private set; }
		public IDictionary<string, object> ResultDictionary { get { return resultDictionary; } }
		public AccessToken AccessToken { get { return null; } }
	}

	public static class FB
	{
		const string NotLoggedIn = "Not logged in to Facebook";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return false; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Answer(callback, new NoSignInResult(null));
		}

		public static void LogOut()
		{
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(callback, new NoSignInResult(NotLoggedIn));
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Answer(callback, new NoSignInResult(NotLoggedIn));
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Answer(callback, new NoSignInResult(NotLoggedIn));
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, new NoSignInResult(NotLoggedIn));
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Answer(callback, new NoSignInResult(NotLoggedIn));
			}
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
			{
				callback(result);
			}
		}
	}

	public static class Utilities
	{
		// whole seconds since 1970-01-01 UTC
		public static int TotalSeconds(DateTime dateTime)
		{
			return (int)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}
	}
}
