/// <summary>
/// EventBus events of the audio, in the range 2000-3999.
/// </summary>
public enum AudioEventType
{
}
