/*
 * Stands in for a social platform that always reports itself available and authenticated and
 * supports none of the optional features. It owns one LocalLeaderboard, handed out for every board
 * name and storage, and a current user with id "0" that ResetUser replaces. Avatar, user-data and
 * authentication calls report success at once without storing anything.
 */
using System;
using UnityEngine;

/// <summary>
/// Test implementation of social class that is used to communicate with various services.
/// Implements all <see cref="ISocialPlatform">expected methods and properites of a Social Context implementation.</see>
/// </summary>
public class MockPlatform : ISocialPlatform
{
  private LocalScore emptyScore;
  private LocalLeaderboard leaderboard;
  private StubUser localUser;

  /// <summary>
  /// Constructor for a test implementation.
  /// </summary>
  public MockPlatform()
  {
    // Returned for every CreateScoreEntry call regardless of arguments.
    emptyScore = new LocalScore(0L, 0L, string.Empty, DateTime.Now);
    // The leaderboard keeps this platform, and its by-user filters compare entry names with
    // CurrentProfile's id.
    leaderboard = new LocalLeaderboard(this);
    localUser = new StubUser("defaultUser", "0");
  }

  public bool IsAvailable => true;

  public bool SupportsAchievements => false;

  public bool SupportsRichPresence => false;

  public bool SupportsSaves => false;

  public bool SupportsFriends => false;

  public bool SupportsAvatars => false;

  public bool SupportsStats => false;

  public bool SupportsCloudSave => false;

  public float MaxScore => 1000000f;

  public bool IsAuthenticated => true;

  public ILocalUser CurrentProfile => localUser;

  public void Authenticate(Action<bool> callback)
  {
    callback.Invoke(true);
  }

  public LeaderboardEntry CreateScoreEntry(long score, int tier)
  {
    return emptyScore;
  }

  public ILeaderboard GetLeaderboard(string boardName, CacheStorage storage)
  {
    return leaderboard;
  }

  public void LoadTopScores(Action<LeaderboardEntry[]> callback)
  {
    throw new NotImplementedException();
  }

  public void LoadUser(string userId, Action<FetchedProfile> callback)
  {
    // Only the exact string "0" maps to the current user; any other id gets a new user with id
    // "1", so "7" comes back as id "1".
    if (userId == "0")
    {
      callback.Invoke(localUser);
    }
    else
    {
      callback.Invoke(new StubUser("otherUser", "1"));
    }
  }

  public void ResetUser(Action<bool> callback)
  {
    // The replacement keeps id "0", so entries named "0" still match as the current user.
    localUser = new StubUser("newDefaultUser", "0");
    callback.Invoke(true);
  }
  public void SetAvatar(string avatar, Action<bool> callback)
  {
    callback.Invoke(true);
  }

  public void SetAvatar(AvatarKind kind, Action<bool> callback)
  {
    callback.Invoke(true);
  }

  public void SetAvatar(Texture2D texture, Action<bool> callback)
  {
    callback.Invoke(true);
  }

  public void SetUserData(string key, string value, Action<bool> callback)
  {
    callback.Invoke(true);
  }
}
