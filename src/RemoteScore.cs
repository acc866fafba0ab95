/*
 * Leaderboard entry whose display name holds the user id it was given.
 */
using System;
using UnityEngine;

internal class RemoteScore : LeaderboardEntryBase
{
  public RemoteScore(long rank, long score, string userId, DateTime timestamp)
  {
    Rank = rank;
    Score = score;
    Timestamp = timestamp;
    DisplayName = userId;
    
  }
}
