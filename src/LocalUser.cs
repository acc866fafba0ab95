using System;


/// <summary>
/// Test implementation of <see cref="PlayerProfileBase"/>: pairs with the test methods of the <see cref="LocalUserCache"/> implementation.
/// </summary>
/// <see cref="PlayerProfileBase"/>
public class LocalUser : PlayerProfileBase, FetchedProfile, ILocalUser
{
  public LocalUser(string userName, string userId)
  {
    Initialize(userId, userName, string.Empty, AvatarKind.None, Pelnevia.Framework.Social.UserLeaderboardIcon.None);
  }

  public static LocalUser CreateNew()
  {
    // Increments and stores the counter before building the user, so each call yields a new id,
    // starting at 1.
    int playerIndex = EncryptedPlayerPrefs.GetInt("localSocial_playerIndex", 0) + 1;
    EncryptedPlayerPrefs.SetInt("localSocial_playerIndex", playerIndex);
    return new LocalUser("Player " + playerIndex, playerIndex.ToString());
  }

  public static LocalUser LoadCurrent()
  {
    int playerIndex = EncryptedPlayerPrefs.GetInt("localSocial_playerIndex", 0);
    // The default name is the one CreateNew gave: a stored counter of 3 gives "Player 3" with id "3".
    return new LocalUser(EncryptedPlayerPrefs.GetString("localSocial_playerName", "Player " + playerIndex), playerIndex.ToString());
  }

  protected override void SyncRemote(Action<bool> callback)
  {
    throw new NotImplementedException();
  }
  protected override void RefreshIcon()
  {
    throw new NotImplementedException();
  }
}
