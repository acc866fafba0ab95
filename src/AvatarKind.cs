/// <summary>
/// The badge a player shows, sent to the server as the user state.
/// </summary>
public enum AvatarKind
{
    None
}
