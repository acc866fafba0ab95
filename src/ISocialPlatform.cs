/// <summary>
/// A social back end as the leaderboards and profile caches use it.
/// </summary>
public interface ISocialPlatform
{
    bool IsAuthenticated { get; }
    bool SupportsFriends { get; }
    ILocalUser CurrentProfile { get; }
    LeaderboardEntry CreateScoreEntry(long score, int tier);
}
