/// <summary>
/// EventBus events of the network, in the range 6000-8999.
/// </summary>
public enum NetworkEventType
{
}
