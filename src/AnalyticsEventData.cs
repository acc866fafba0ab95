/// <summary>
/// The share of an event's occurrences to send, in percent.
/// </summary>
public enum AnalyticsEventData
{
	Never = 0,
	Always = 100
}
