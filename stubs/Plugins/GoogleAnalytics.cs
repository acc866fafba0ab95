// Stand-in for the Google Analytics v4 plug-in: the tracker component keeps the sessions, screen
// views and event hits it is sent, so a run can read them back.
using System.Collections.Generic;

public class GoogleAnalyticsV4 : UnityEngine.MonoBehaviour
{
	public string bundleVersion;
	public int Sessions { get; private set; }
	public readonly List<string> Screens = new List<string>();
	public readonly List<EventHitBuilder> Events = new List<EventHitBuilder>();

	public void StartSession() => Sessions++;
	/// <summary>
	/// Does nothing here, and Sessions is never lowered, whereas in the Google Analytics v4 plug-in
	/// this call ends the tracking session.
	/// </summary>
	public void StopSession() { }
	public void LogScreen(string title) => Screens.Add(title);
	public void LogEvent(EventHitBuilder builder) => Events.Add(builder);
}

public class EventHitBuilder
{
	public string Category { get; private set; }
	public string Action { get; private set; }
	public string Label { get; private set; }
	public long Value { get; private set; }
	public readonly Dictionary<int, string> Metrics = new Dictionary<int, string>();
	public readonly Dictionary<int, string> Dimensions = new Dictionary<int, string>();

	public EventHitBuilder SetEventCategory(string category) { Category = category; return this; }
	public EventHitBuilder SetEventAction(string action) { Action = action; return this; }
	public EventHitBuilder SetEventLabel(string label) { Label = label; return this; }
	public EventHitBuilder SetEventValue(long value) { Value = value; return this; }
	public EventHitBuilder SetCustomMetric(int index, string value) { Metrics[index] = value; return this; }
	public EventHitBuilder SetCustomDimension(int index, string value) { Dimensions[index] = value; return this; }
}
