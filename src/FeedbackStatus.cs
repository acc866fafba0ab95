/// <summary>
/// EventBus events of the feedback reporter, in the range 1000-1999.
/// </summary>
public enum FeedbackStatus
{
	AvailabilityChanged = 1000,
	StateChanged
}
