/*
 * Declares what a leaderboard offers: queries for entries, counts and the player's score, posting
 * and uploading scores, and clearing its caches, with query and post results handed back through
 * callbacks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A leaderboard as the platforms hand it out; see <see cref="CachedScoreUploader"/>.
/// </summary>
public interface ILeaderboard
{
    ISocialPlatform EntryFactory { get; }
    string BoardName { get; }
    CacheStorage Storage { get; }
    /// <summary>
    /// scope is a flags value, so one query can combine a user group with a time span, such as
    /// Friends | ThisWeek.
    /// </summary>
    void GetEntries(ScoreRange range, LeaderboardScope scope, Action<List<LeaderboardEntry>> callback);
    void GetCount(LeaderboardScope scope, Action<long> callback);
    void FetchScore(LeaderboardScope scope, Action<long> callback);
    void PostScore(long score, LeaderboardScope scope, Action<long> callback);
    void UploadScore(long score, int tier, bool force, Action<bool> callback);
    void ClearCaches();
}
