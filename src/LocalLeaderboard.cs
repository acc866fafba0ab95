using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Test leaderboard for development, holding fixed entries in memory.</summary>
public class LocalLeaderboard : CachedScoreUploader, ILeaderboard
{
  private List<LeaderboardEntry> entries;
  private ISocialPlatform platform;

  /// <summary>
  /// Constructor that takes a <see cref="ISocialPlatform">social context</see> and
  /// inits the <see cref="entries">data required for testing</see>.
  /// </summary>
  public LocalLeaderboard(ISocialPlatform platform)
  {
    Init(platform, string.Empty, CacheStorage.Global);
    
    entries = new List<LeaderboardEntry>();
    this.platform = platform;
    // Arguments are rank, score, user id and timestamp; ages of now, ten minutes, two, eight and
    // 45 days exercise the time filters.
    entries.Add(new LocalScore(1L, 5000L, "1", DateTime.Now));
    entries.Add(new LocalScore(2L, 8000L, "0", DateTime.Now));
    entries.Add(new LocalScore(3L, 10000L, "2", DateTime.Now.Subtract(new TimeSpan(2, 0, 0, 0))));
    entries.Add(new LocalScore(4L, 11000L, "3", DateTime.Now.Subtract(new TimeSpan(8, 0, 0, 0))));
    entries.Add(new LocalScore(5L, 12000L, "4", DateTime.Now.Subtract(new TimeSpan(0, 10, 0))));
    entries.Add(new LocalScore(6L, 20000L, "5", DateTime.Now.Subtract(new TimeSpan(45, 0, 0, 0))));
    
  }

  protected override void QueryCount(LeaderboardScope filter, Action<long> onComplete)
  {
    onComplete.Invoke(ScoreFilters.FilterScores(entries, filter, platform).Count);
  }

  protected override void QueryEntries(ScoreRange range, LeaderboardScope filter, Action<List<LeaderboardEntry>> onComplete)
  {
    // A new cache is built from the fixed entries on every query, so each page reflects the
    // current list.
    EntryCache entryCache = new EntryCache(CacheStorage.Global);
    entryCache.PopulateWithGaps(entries);
    onComplete.Invoke(entryCache.GetPage(range, filter, platform));
  }

  protected override void RequestScore(LeaderboardScope filter, Action<long> onComplete, long? score)
  {
    // Sorts by score ascending, in place, so later queries see the sorted order.
    entries.Sort(CompareByScore);
    for (int i = 0; i < entries.Count; i++)
    {
      // Returns the one-based position of the first entry whose Score reaches the given value; with
      // no value or no match the result is count plus one, e.g. 7 for six entries.
      if (score.HasValue && entries[i].Score >= score.Value)
      {
        onComplete.Invoke(i + 1);
        return;
      }
    }
    onComplete.Invoke(entries.Count + 1);
  }

  protected override void UploadEntry(LeaderboardEntry entry, Action<bool> onUploaded)
  {
    // Uploads are accepted without being stored.
    onUploaded.Invoke(true);
  }

  private static int CompareByScore(LeaderboardEntry left, LeaderboardEntry right)
  {
    return left.Score.CompareTo(right.Score);
  }
}

/// <summary>
/// Test entry (<see cref="LeaderboardEntry"/>) used by <see cref="LocalLeaderboard"/>.
/// </summary>
internal class LocalScore : LeaderboardEntryBase
{
  public LocalScore(long rank, long score, string userId, DateTime timestamp)
  {
    Rank = rank;
    Score = score;
    // The user id is kept in DisplayName; the score filters compare user ids against that field.
    DisplayName = userId;
    Timestamp = timestamp;
  }
}
