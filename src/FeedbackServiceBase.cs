using System;

/// <summary>
/// A feedback service as FeedbackSender2 drives it: one request at a time, reporting through
/// callbacks.
/// </summary>
internal interface FeedbackServiceBase
{
	bool IsServiceAvailable { get; }
	bool IsBusy { get; }
	void Initialize(string url, Action stateChanged);
	void CheckServiceAvailable(Action<bool> callback);
	void Startup();
	void SignIn(FeedbackReport profile, Action<bool> callback);
}
