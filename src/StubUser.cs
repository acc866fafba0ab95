using System;
using UnityEngine;

/// <summary>
/// Testing implementation of a <see cref="PlayerProfileBase"/> used in the <see cref="MockPlatform"/> interface implementation.
/// </summary>
/// <see cref="PlayerProfileBase"/>
public class StubUser : PlayerProfileBase, FetchedProfile, ILocalUser
{
  public StubUser(string userName, string userId)
  {
    UserName = userName;
    UserId = userId;
    
  }

  /// <summary>
  /// Reports success without contacting any service.
  /// </summary>
  protected override void SyncRemote(Action<bool> callback)
  {
    callback.Invoke(true);
  }

  protected override void RefreshIcon()
  {
  }
}
