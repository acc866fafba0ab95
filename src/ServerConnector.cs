/*
 * Talks to a feedback web service through Unity coroutines. Each public call goes through
 * RunExclusive, which marks the connector busy, stores one pending callback and starts a routine
 * that posts a WWWForm via SendRequest. TryParseResponse checks the JSON reply against an expected
 * response word, and Finish clears the busy flag, invokes the stored callback and raises the
 * state-change action. SignIn authenticates first, registering when no user ID is stored, and only
 * then sends the report. Initialize must run before any request so that the URL and user store are
 * set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

internal class ServerConnector : MonoBehaviour, FeedbackServiceBase
{
	private const string RequestField = "request";

	private const string UserIdField = "userID";

	private const string KeyField = "key";

	private const string NameField = "name";

	private const string EmailField = "email";

	private const string SocialIdField = "socialID";

	private const string CategoryField = "category";

	private const string PlatformField = "platform";

	private const string VersionField = "version";

	private const string SysInfoField = "sysInfo";

	private const string DescriptionField = "description";

	private const string UploadFileField = "upfile";

	private const string ReportRequest = "report";

	private const string AuthRequest = "auth";

	private const string ServiceAvailableResponse = "serviceAvailable";

	private const string SuccessResponse = "success";

	private const string FailedResponse = "failed";

	private const string NewUserResponse = "newUser";

	private string serviceUrl;

	private Action onStateChanged;

	/// <summary>
	/// Only one callback is held at a time; the busy check in RunExclusive keeps a second call from
	/// overwriting it.
	/// </summary>
	private Action<bool> pendingCallback;

	/// <summary>
	/// Holds only the name=value part of the last Set-Cookie header; while empty, no Cookie header
	/// is sent.
	/// </summary>
	private string sessionCookie = string.Empty;

	private IUserStore userStore;

	public void Startup()
	{
	}

	public void CheckServiceAvailable(Action<bool> callback)
	{
		RunExclusive(CheckServiceRoutine, null, callback);
	}

	public void SignIn(FeedbackReport profile, Action<bool> callback)
	{
		// SendReport runs from inside Finish, which clears IsBusy before invoking this callback,
		// so the second RunExclusive is not rejected as busy.
		RunExclusive(SignInRoutine, profile, delegate(bool succeeded)
		{
			if (succeeded)
			{
				SendReport(profile, callback);
			}
			else
			{
				callback(false);
			}
		});
	}

	private void SendReport(FeedbackReport profile, Action<bool> callback)
	{
		RunExclusive(ReportRoutine, profile, callback);
	}

	private IEnumerator SendRequest(WWWForm form, RequestHolder state, bool requireData)
	{
		using UnityWebRequest webRequest = UnityWebRequest.Post(serviceUrl, form);
		if (!string.IsNullOrEmpty(sessionCookie))
		{
			Debug.Log("Sending session cookie.");
			webRequest.SetRequestHeader("Cookie", sessionCookie);
		}
		yield return webRequest.SendWebRequest();
		// On a network or HTTP error the holder keeps Succeeded false, so TryParseResponse then
		// reports failure without parsing.
		if (webRequest.isNetworkError || webRequest.isHttpError)
		{
			GameLog.LogError(LogCategory.Network, "Received web error: '{1}', error was: '{0}'.", webRequest.error, webRequest.responseCode);
			yield break;
		}
		// Only the authentication requests pass requireData true, so only they refresh the session
		// cookie.
		if (requireData)
		{
			StoreCookie(webRequest);
		}
		state.ResponseText = webRequest.downloadHandler.text;
		state.Succeeded = true;
	}

	private bool TryParseResponse(RequestHolder holder, string expectedResponse, bool requireData, out JSON_DATA result)
	{
		if (holder.Succeeded)
		{
			result = ParseJson<JSON_DATA>(holder.ResponseText);
			if (result.response == expectedResponse)
			{
				// A matching response with empty data still fails when data is required, and no
				// error is logged; an example is a newUser reply that carries no credentials.
				if (!string.IsNullOrEmpty(result.data) || !requireData)
				{
					return true;
				}
			}
			else
			{
				GameLog.LogError(LogCategory.Network, "Response is not in expected format, expected '{0}'.", expectedResponse);
			}
		}
		result = default(JSON_DATA);
		return false;
	}

	private void StoreCookie(UnityWebRequest webRequest)
	{
		string responseHeader = webRequest.GetResponseHeader("Set-Cookie");
		if (!string.IsNullOrEmpty(responseHeader))
		{
			// Keeps the text before the first semicolon, so 'sid=abc; Path=/' becomes 'sid=abc'.
			int end = responseHeader.IndexOf(';');
			sessionCookie = end >= 0 ? responseHeader.Substring(0, end) : responseHeader;
		}
		Debug.Log("Received session cookie.");
	}

	private T ParseJson<T>(string text) where T : new()
	{
		T result = new T();
		Debug.Log("Parsing answer.");
		// Null text or a parse exception both yield a freshly constructed T; for JSON_DATA that
		// means a null response, which matches no expected word.
		if (text == null)
		{
			GameLog.LogError("Received empty string.");
			return result;
		}
		try
		{
			return JsonUtility.FromJson<T>(text);
		}
		catch (Exception e)
		{
			GameLog.LogException(LogCategory.Network, new Exception("Unable to parse: " + text, e));
			return result;
		}
	}

	private IEnumerator CheckServiceRoutine(object argument)
	{
		// The form carries no request field; the service counts as available when it replies with
		// serviceAvailable.
		WWWForm form = new WWWForm();
		RequestHolder state = new RequestHolder(form);
		yield return StartCoroutine(SendRequest(form, state, requireData: false));
		bool serviceOk = TryParseResponse(state, ServiceAvailableResponse, requireData: false, out JSON_DATA parsed);
		UpdateServiceAvailability(serviceOk);
	}

	private void UpdateServiceAvailability(bool succeeded)
	{
		bool changed = false;
		if (IsServiceAvailable != succeeded)
		{
			IsServiceAvailable = succeeded;
			changed = true;
		}
		// Finish receives whether availability changed, not the availability itself, so a second
		// successful check reports false to its callback.
		Finish(changed);
	}

	private void RunExclusive(Func<object, IEnumerator> routine, object argument, Action<bool> callback)
	{
		// A call made while busy is dropped with a warning, and its callback is never invoked.
		if (IsBusy)
		{
			GameLog.LogWarning("Cannot run " + routine.GetType().Name + " because service is busy!");
			return;
		}
		IsBusy = true;
		if (onStateChanged != null)
		{
			onStateChanged();
		}
		pendingCallback = callback;
		StartCoroutine(routine(argument));
	}

	private void Finish(bool result)
	{
		// IsBusy is cleared before the callback runs, so the callback can start another exclusive
		// routine, as SignIn does.
		IsBusy = false;
		pendingCallback(result);
		if (onStateChanged != null)
		{
			onStateChanged();
		}
	}

	private IEnumerator SignInRoutine(object argument)
	{
		FeedbackReport profile = (FeedbackReport)argument;
		// With no stored user ID the routine registers; otherwise it logs in with the stored ID
		// and key.
		if (string.IsNullOrEmpty(userStore.UserId))
		{
			yield return StartCoroutine(AuthenticateRoutine(isRegistration: true, profile));
		}
		else
		{
			yield return StartCoroutine(AuthenticateRoutine(isRegistration: false, profile));
		}
	}

	private IEnumerator AuthenticateRoutine(bool isRegistration, FeedbackReport profile)
	{
		WWWForm form = new WWWForm();
		form.AddField(RequestField, AuthRequest);
		if (isRegistration)
		{
			// Registration sends only the device model as the name, or 'default' when the device
			// model is empty.
			string value = (string.IsNullOrEmpty(profile.DeviceModel) ? "default" : profile.DeviceModel);
			form.AddField(NameField, value);
		}
		else
		{
			form.AddField(UserIdField, userStore.UserId);
			form.AddField(KeyField, userStore.UserKey);
			form.AddField(NameField, profile.DeviceModel);
			form.AddField(EmailField, profile.Email);
			form.AddField(SocialIdField, profile.Version);
		}
		RequestHolder state = new RequestHolder(form);
		yield return StartCoroutine(SendRequest(form, state, requireData: true));
		if (isRegistration)
		{
			bool newUserOk = TryParseResponse(state, NewUserResponse, requireData: true, out JSON_DATA parsed);
			if (newUserOk)
			{
				StoreCredentials(parsed.data);
			}
			// Passing hasError true makes NotifyResultRoutine finish with the result instead of
			// retrying.
			yield return StartCoroutine(NotifyResultRoutine(hasError: true, newUserOk, profile));
		}
		else
		{
			bool successOk = TryParseResponse(state, SuccessResponse, requireData: false, out JSON_DATA parsed);
			yield return StartCoroutine(NotifyResultRoutine(hasError: false, successOk, profile));
		}
	}

	private IEnumerator NotifyResultRoutine(bool hasError, bool succeeded, FeedbackReport profile)
	{
		// A failed login (hasError false) re-runs authentication as a registration, which replaces
		// the stored credentials on success. A failed registration finishes with false, so the
		// retry happens at most once.
		if (!hasError && !succeeded)
		{
			yield return StartCoroutine(AuthenticateRoutine(isRegistration: true, profile));
		}
		else
		{
			Finish(succeeded);
		}
	}

	private void StoreCredentials(string data)
	{
		// The data must look like 'id&key': for example, '42&k9' gives the ID '42' and the key
		// 'k9'. Without an '&', IndexOf returns -1 and Substring throws.
		string userId = data.Substring(0, data.IndexOf('&'));
		string userKey = data.Substring(userId.Length + 1);
		userStore.UserId = userId;
		userStore.UserKey = userKey;
	}

	private IEnumerator ReportRoutine(object argument)
	{
		FeedbackReport reportData = (FeedbackReport)argument;
		WWWForm form = new WWWForm();
		form.AddField(RequestField, ReportRequest);
		form.AddField(UserIdField, userStore.UserId);
		// The category is sent as its integer enum value in text form.
		form.AddField(CategoryField, ((int)reportData.Category).ToString());
		form.AddField(PlatformField, reportData.Platform);
		form.AddField(VersionField, reportData.BuildVersion);
		form.AddField(SysInfoField, reportData.Language);
		form.AddField(DescriptionField, reportData.Description);
		if (reportData.Screenshot != null)
		{
			form.AddBinaryData(UploadFileField, reportData.Screenshot);
		}
		RequestHolder state = new RequestHolder(form);
		yield return StartCoroutine(SendRequest(form, state, requireData: false));
		bool succeeded = TryParseResponse(state, SuccessResponse, requireData: false, out JSON_DATA parsed);
		OnReportSent(succeeded);
	}

	private void OnReportSent(bool succeeded)
	{
		Finish(succeeded);
	}

	public bool IsServiceAvailable
	{
		get;
		private set;
	}

	public bool IsBusy
	{
		get;
		private set;
	}

	public void Initialize(string url, Action stateChanged)
	{
		serviceUrl = url;
		// Handlers accumulate with +=, so calling Initialize twice raises the state-change action
		// twice per event; the user store is also recreated on each call.
		onStateChanged += stateChanged;
		userStore = new FeedbackIdentityStore();
	}

	/// <summary>
	/// Carries the outcome out of the SendRequest coroutine, which can't return a value; Succeeded
	/// stays false unless a reply arrives without a network or HTTP error.
	/// </summary>
	private class RequestHolder
	{
		public WWWForm Form;

		public bool Succeeded;

		public string ResponseText;

		public RequestHolder(WWWForm form)
		{
			Form = form;
		}
	}

	[Serializable]
	private struct JSON_DATA
	{
		public string response;

		public string data;

		public int error;
	}
}
