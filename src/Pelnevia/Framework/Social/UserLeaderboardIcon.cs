namespace Pelnevia.Framework.Social
{
    /// <summary>
    /// The icon preset shown beside a player on a leaderboard.
    /// </summary>
    public enum UserLeaderboardIcon
    {
        None
    }
}
