using System.Collections.Generic;
using Pelnevia.Framework.Social;

/// <summary>
/// A player's profile as a platform loads it; see <see cref="PlayerProfileBase"/>.
/// </summary>
public interface FetchedProfile
{
    string UserId { get; }
    string UserName { get; }
    string Title { get; }
    AvatarKind Badge { get; }
    UserLeaderboardIcon LeaderboardIcon { get; }
    Dictionary<string, string>.Enumerator GetCustomEnumerator();
}
