using System;
using UnityEngine;

internal class RemoteScore : LeaderboardEntryBase
{
  /// <summary>
  /// The user id is kept in DisplayName, as for the test entries.
  /// </summary>
  public RemoteScore(long score, long rank, string userId, DateTime timestamp)
  {
    Score = score;
    Rank = rank;
    Timestamp = timestamp;
    DisplayName = userId;
    
  }
}
