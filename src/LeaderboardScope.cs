/// <summary>
/// Which entries a leaderboard query covers: user groups, time spans and where to look.
/// </summary>
[System.Flags]
public enum LeaderboardScope
{
    Self = 1,
    Friends = 2,
    Others = 4,
    ByUser = Self | Friends | Others,
    Today = 8,
    ThisWeek = 16,
    ThisMonth = 32,
    ByTime = Today | ThisWeek | ThisMonth,
    AroundPlayer = 64,
    Global = 128,
    All = ByUser | ByTime,
    Overall = ByUser
}
