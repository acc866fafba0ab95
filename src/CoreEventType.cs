/// <summary>
/// EventBus events of the core, in the range 0-999.
/// </summary>
public enum CoreEventType
{
	OnNewLevelLoaded = 0,
	OnPauseStarted,
	OnPauseEnded,
	OnScreenshotStarted
}
