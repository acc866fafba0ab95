/// <summary>
/// EventBus events of the screens, in the range 9000-9999.
/// </summary>
public enum EventType_ScreenState
{
}
