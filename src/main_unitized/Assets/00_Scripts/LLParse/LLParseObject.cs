using System.Collections.Generic;

/// <summary>
/// An object of the Parse server. The server is not reachable from here: every request answers its callback with an error.
/// </summary>
public class LLParseObject
{
	public const string SERVER_UNREACHABLE = "The Parse server is not reachable";

	public string ObjectId;

	public void SaveAsync(LLParseCallbackDelegate callback)
	{
		Fail(callback);
	}

	public void FetchAsync(LLParseCallbackDelegate callback)
	{
		Fail(callback);
	}

	public void DeleteAsync(LLParseCallbackDelegate callback)
	{
		Fail(callback);
	}

	public static void FetchAllInBackground(List<LLParseObject> objects, LLParseCallbackDelegate callback)
	{
		Fail(callback);
	}

	public static void Fail(LLParseCallbackDelegate callback)
	{
		if (callback != null)
		{
			LLParseCallbackError error = new LLParseCallbackError();
			error.ErrorDescription = SERVER_UNREACHABLE;
			LLParseCallbackResult result = new LLParseCallbackResult();
			result.Error = error;
			callback(result);
		}
	}
}
