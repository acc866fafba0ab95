/// <summary>
/// EventBus events that UI elements trigger, in the range 4000-5999.
/// </summary>
public enum NavigationTarget
{
	DEBUG_FPS_COUNTER = 4000
}
