/*
 * Leaderboard whose queries and uploads, while EntryFactory reports no authentication, log a
 * message and complete at once with an empty result: a count of 0, an empty list, a rank of -1 or
 * a failed upload. Once authenticated, each of these methods throws instead. The constructor's
 * filter argument is not kept.
 */
using System;
using System.Collections.Generic;



/// <summary>
/// Leaderboard placeholder that reports an error while the platform is not authenticated.
/// </summary>
/// <see cref="ILeaderboard"/>
/// <see cref="CachedScoreUploader"/>
public class UnsupportedLeaderboard : CachedScoreUploader, ILeaderboard
{
  private int indexOffset;

  public UnsupportedLeaderboard(string boardName, CacheStorage storage, LeaderboardScope filter, ISocialPlatform platform)
  {
    indexOffset = 0;
    Init(platform, boardName, storage);
  }

  /// <summary>
  /// Does not call Init, so the base-class setup done by the public constructor is skipped.
  /// </summary>
  private UnsupportedLeaderboard()
  {
  }

  protected override void QueryCount(LeaderboardScope filter, Action<long> onComplete)
  {
    if (!EntryFactory.IsAuthenticated)
    {
      GameLog.Log(LogCategory.Social, "Cannot download leaderboard -> not connected / authenticated!");
      // A count of 0 reads the same as an empty board.
      onComplete.Invoke(0L);
      return;
    }
    throw new NotImplementedException();
  }
  protected override void QueryEntries(ScoreRange range, LeaderboardScope filter, Action<List<LeaderboardEntry>> onComplete)
  {
    if (!EntryFactory.IsAuthenticated)
    {
      GameLog.Log(LogCategory.Social, "Cannot download leaderboard -> not connected / authenticated!");
      onComplete.Invoke(new List<LeaderboardEntry>());
      return;
    }
    throw new NotImplementedException();
  }

  protected override void RequestScore(LeaderboardScope filter, Action<long> onComplete, long? score)
  {
    if (!EntryFactory.IsAuthenticated)
    {
      GameLog.Log(LogCategory.Social, "Cannot download leaderboard -> not connected / authenticated!");
      // -1 stands apart from real one-based ranks, which start at 1 (LocalLeaderboard returns at
      // least 1).
      onComplete.Invoke(-1L);
      return;
    }
    throw new NotImplementedException();
  }

  protected override void UploadEntry(LeaderboardEntry entry, Action<bool> onUploaded)
  {
    if (!EntryFactory.IsAuthenticated)
    {
      GameLog.Log(LogCategory.Social, "Cannot upload leaderboard -> not connected / authenticated!");
      onUploaded.Invoke(false);
      return;
    }
    throw new NotImplementedException();
  }
}
