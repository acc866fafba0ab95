/// <summary>
/// The main-thread step in which a queued MainThreadDispatcher action runs.
/// </summary>
public enum ThreadCallbackPhase
{
	Update,
	FixedUpdate
}
