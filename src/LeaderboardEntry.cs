using System;

/// <summary>
/// One score on a leaderboard; see <see cref="LeaderboardEntryBase"/>.
/// </summary>
public interface LeaderboardEntry
{
    long Score { get; }
    long Rank { get; }
    DateTime Timestamp { get; }
    string DisplayName { get; }
    int Tier { get; }
}
