using System;
using UnityEngine;

/// <summary>
/// The profile of the player on this device, which can be edited and synced.
/// </summary>
public interface ILocalUser : FetchedProfile
{
    string UserNameText { set; }
    AvatarKind BadgeValue { set; }
    Texture2D AvatarTexture { set; }
    void SetCustomData(string key, string value);
    void SyncIfDirty(Action<bool> callback);
    bool IsFriend(string userId);
}
