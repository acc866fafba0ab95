using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Provides methods for filtering a list of entries (of a given type) considering a provided <see cref="LeaderboardScope">filter enumerator</see>.
/// </summary>
public static class ScoreFilters
{
  /// <summary>
  /// Filters a given list of <see cref="LeaderboardEntry"/> which complies with a filter enum.
  /// </summary>
  public static List<T> FilterScores<T>(List<T> entries, LeaderboardScope filter, ISocialPlatform platform) where T : LeaderboardEntry
  {
    // Copies first, so the caller's list or array is never modified.
    List<T> list = new List<T>(entries);
    list.RemoveAll((T item) => !Matches(item, filter, platform));
    return list;
  }

  /// <summary>
  /// Filters a given array of <see cref="LeaderboardEntry"/> which complies with a filter enum.
  /// </summary>
  public static List<T> FilterScores<T>(T[] entries, LeaderboardScope filter, ISocialPlatform platform) where T : LeaderboardEntry
  {
    List<T> list = new List<T>(entries);
    list.RemoveAll((T item) => !Matches(item, filter, platform));
    return list;
  }

  /// <summary>
  /// Picks the first entry (or none) from a given array of <see cref="LeaderboardEntry"/> which complies with a filter enum.
  /// </summary>
  public static T GetFirstMatch<T>(T[] entries, LeaderboardScope filter, ISocialPlatform platform) where T : LeaderboardEntry
  {
    List<T> candidates = new List<T>(entries);
    return PickFirst(candidates, filter, platform);
  }

  /// <summary>
  /// Picks the first entry (or none) of a given list of <see cref="LeaderboardEntry"/> which complies with a filter enum.
  /// </summary>
  public static T GetFirstMatch<T>(List<T> entries, LeaderboardScope filter, ISocialPlatform platform) where T : LeaderboardEntry
  {
    List<T> candidates = new List<T>(entries);
    return PickFirst(candidates, filter, platform);
  }

  /// <summary>
  /// Filters the given copy in place and returns its first remaining item, or default (null for
  /// reference types) when none match.
  /// </summary>
  private static T PickFirst<T>(List<T> candidates, LeaderboardScope filter, ISocialPlatform platform) where T : LeaderboardEntry
  {
    candidates.RemoveAll((T item) => !Matches(item, filter, platform));
    if (candidates.Count > 0)
    {
      return candidates[0];
    }
    return default(T);
  }

  /// <summary>
  /// Checks whether a given entry (of type <see cref="LeaderboardEntry"/>) complies with a filter enum type.
  /// </summary>
  public static bool Matches<T>(T entry, LeaderboardScope filter, ISocialPlatform platform) where T : LeaderboardEntry
  {
    return Matches(entry, filter, platform, acceptNull: false);
  }

  public static bool Matches<T>(T entry, LeaderboardScope filter, ISocialPlatform platform, bool acceptNull) where T : LeaderboardEntry
  {
    // Null entries are rejected unless acceptNull is set.
    if (entry == null)
    {
      return acceptNull;
    }
    // All is checked before the empty filter, so it passes every non-null entry.
    if (filter == LeaderboardScope.All)
    {
      return true;
    }
    // A filter with no flags matches nothing.
    if (filter == 0)
    {
      return false;
    }
    if (!MatchesUser(entry, filter, platform))
    {
      return false;
    }
    if (!MatchesTime(entry, filter))
    {
      return false;
    }
    return true;
  }

  private static bool MatchesUser<T>(T entry, LeaderboardScope filter, ISocialPlatform platform) where T : LeaderboardEntry
  {
    if ((filter & LeaderboardScope.ByUser) == 0)
    {
      return true;
    }
    // DisplayName holds the user id here, so self is found by comparing ids.
    bool isSelf = platform.CurrentProfile.UserId == entry.DisplayName;
    // Friends count only when the platform supports them; otherwise every non-self entry falls
    // under Others.
    bool isFriend = (platform.SupportsFriends && platform.CurrentProfile.IsFriend(entry.DisplayName));
    if (isSelf && (filter & LeaderboardScope.Self) > 0)
    {
      return true;
    }
    if (isFriend && (filter & LeaderboardScope.Friends) > 0)
    {
      return true;
    }
    // An entry matches when any selected user group applies to it.
    if (!isFriend && !isSelf && (filter & LeaderboardScope.Others) > 0)
    {
      return true;
    }
    return false;
  }

  private static bool MatchesTime<T>(T entry, LeaderboardScope filter) where T : LeaderboardEntry
  {
    if ((filter & LeaderboardScope.ByTime) == 0)
    {
      return true;
    }
    // Compares against midnight today, so ThisWeek keeps entries up to seven days before that
    // midnight, e.g. from just over a week ago in hours.
    DateTime date = DateTime.Now.Date;
    if ((filter & LeaderboardScope.ThisMonth) > 0)
    {
      // The month check needs the year as well, otherwise the same month of earlier years would
      // pass.
      if (entry.Timestamp.Month == date.Month && entry.Timestamp.Year == date.Year)
      {
        return true;
      }
    }
    if ((filter & LeaderboardScope.ThisWeek) > 0)
    {
      if (date.Subtract(entry.Timestamp).TotalDays < 7.0)
      {
        return true;
      }
    }
    // Today compares calendar dates only, ignoring the time of day.
    if ((filter & LeaderboardScope.Today) > 0 && entry.Timestamp.Date == date)
    {
      return true;
    }
    return false;
  }
}
