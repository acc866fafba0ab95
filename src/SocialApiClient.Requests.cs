using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public partial class SocialApiClient
{
	/// <summary>
	/// Posts the form to the leaderboard service, sending the session cookie. On a network or HTTP
	/// error the request stays not Done, which TryReadResponse treats as a failure.
	/// </summary>
	private IEnumerator SendRequest(WWWForm form, PendingRequest pending, bool storeCookie)
	{
		using UnityWebRequest webRequest = UnityWebRequest.Post(leaderBoardURL, form);
		if (!string.IsNullOrEmpty(cookie))
		{
			webRequest.SetRequestHeader("Cookie", cookie);
		}
		yield return webRequest.SendWebRequest();
		if (webRequest.isNetworkError || webRequest.isHttpError)
		{
			GameLog.LogError(LogCategory.Social, "Received web error: '{1}', error was: '{0}'.", webRequest.error, webRequest.responseCode);
			yield break;
		}
		// Only the user id and authentication requests replace the session cookie.
		if (storeCookie)
		{
			OnRequestCompleted(webRequest);
		}
		pending.ResponseText = webRequest.downloadHandler.text;
		pending.Done = true;
	}

	/// <summary>
	/// Null text or a parse exception returns a new default T, whose request field is null, so the
	/// envelope check fails.
	/// </summary>
	private T ParseJson<T>(string text) where T : new()
	{
		T result = new T();
		if (text == null)
		{
			GameLog.LogError(LogCategory.Social, "Received empty string.");
			return result;
		}
		try
		{
			return JsonUtility.FromJson<T>(text);
		}
		catch (Exception e)
		{
			GameLog.LogException(LogCategory.Social, new Exception("Unable to parse: " + text, e));
			return result;
		}
	}
}
