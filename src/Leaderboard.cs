/*
 * Adapts one named leaderboard to the social API through the CachedScoreUploader hooks for count,
 * entry range, rank and score upload. Each hook first checks EntryFactory.IsAuthenticated; when
 * that is false it logs and answers the callback at once with a fallback value, and no server
 * request is made.
 */
using Pelnevia.Framework.Social;

public class Leaderboard : CachedScoreUploader, ILeaderboard
{
    public Leaderboard(string leaderKey, CacheStorage storage, ISocialPlatform platform)
    {
        Init(platform, leaderKey, storage);
    }

    private Leaderboard() { }

    protected override void QueryCount(LeaderboardScope options, System.Action<long> callback)
    {
        // Early out if we're not logged in
        if (!EntryFactory.IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot download leaderboard count -> not connected / authenticated!");
            // A count of 0 is also what an empty board gives, so callers cannot tell "not signed
            // in" apart from "no scores".
            callback(0);
        }
        else
        {
            SocialApiClient.GetLeaderboardCount(BoardName, options, callback);
        }
    }

    protected override void QueryEntries(ScoreRange leaderboardSearch, LeaderboardScope options, System.Action<System.Collections.Generic.List<LeaderboardEntry>> callback)
    {
        // Early out if we're not logged in
        if (!EntryFactory.IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot download leaderboard -> not connected / authenticated!");
            // A new empty list rather than null, so callers can iterate the result without a null
            // check.
            callback(new System.Collections.Generic.List<LeaderboardEntry>());
        }
        else
        {
            SocialApiClient.GetLeaderboard(BoardName, leaderboardSearch, options, callback);
        }
    }

    protected override void RequestScore(LeaderboardScope options, System.Action<long> callback, long? score)
    {
        // Early out if we're not logged in
        if (!EntryFactory.IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot download leaderboard rank -> not connected / authenticated!");
            // -1 is the "no rank" answer, the same value SocialService uses to mark an unranked
            // entry.
            callback(-1);
        }
        else
        {
            SocialApiClient.GetLeaderboardRank(BoardName, options, callback, score);
        }
    }

    protected override void UploadEntry(LeaderboardEntry entry, System.Action<bool> callback)
    {
        // Early out if we're not logged in
        if (!EntryFactory.IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot upload leaderboard -> not connected / authenticated!");
            callback(false);
        }
        else
        {
            // The user id is read from the current profile at call time, so an upload is only
            // meaningful once sign-in has set that profile.
            SocialApiClient.ReportScore(entry.Score, BoardName, Storage, EntryFactory.CurrentProfile.UserId, entry.Tier, callback);
        }
    }
}
