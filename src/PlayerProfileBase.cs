/*
 * Holds a player's id, name, icon, avatar, badge, title and custom key-value data, and tracks
 * whether the name, avatar or custom data has changed since the last sync. The name and avatar
 * setters and SetCustomData raise a dirty flag only on a real change. SyncIfDirty then hands off
 * to the subclass's SyncRemote and clears the flag. Initialize fills the fields without marking
 * anything dirty, and a badge change calls the subclass's RefreshIcon instead of raising the flag.
 */
using System;
using System.Collections.Generic;
using Pelnevia.Framework.Social;

using UnityEngine;

/// <summary>
/// Represents player data, in a common form, that can be used with leaderboards
/// </summary>
public abstract class PlayerProfileBase : FetchedProfile, ILocalUser
{
    #region Private Members
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string userId;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string userName;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UserLeaderboardIcon leaderboardIcon;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Texture2D avatar;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private AvatarKind badge;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string title;
    /// <summary>
    /// Set by the name and avatar setters and by SetCustomData, and cleared only by SyncIfDirty.
    /// </summary>
    bool isDirty = false;
    #endregion

    protected Dictionary<string, string> CustomData = new Dictionary<string, string>();

    protected abstract void SyncRemote(Action<bool> callback);

    /// <summary>
    /// Client ID as represented by the Leaderboard back-end system
    /// </summary>
    public string UserId { get => userId; protected set => userId = value; }
    /// <summary>
    /// Client Name as represented by the Leaderboard back-end system
    /// </summary>
    public string UserName { get => userName; protected set => userName = value; }
    public virtual string DefaultTypeName => "Player";
    /// <summary>
    /// Icon preset representation for the leaderboard
    /// </summary>
    public UserLeaderboardIcon LeaderboardIcon { get => leaderboardIcon; protected set => leaderboardIcon = value; }
    /// <summary>
    /// Player custom texture from local storage or external link
    /// </summary>
    public Texture2D Avatar { get => avatar; protected set => avatar = value; }
    public AvatarKind Badge { get => badge; protected set => badge = value; }
    public string Title { get => title; protected set => title = value; }

    public void Initialize(string id, string name, string titleLink, AvatarKind badgeKind, UserLeaderboardIcon icon)
    {
        UserId = id;
        UserName = name;
        LeaderboardIcon = icon;
        Avatar = null;
        Badge = badgeKind;
        Title = titleLink;
        // CustomData is protected, so a subclass may have replaced it. This restores an empty
        // dictionary only when it is null and otherwise keeps the existing entries.
        if (CustomData == null)
        {
            CustomData = new Dictionary<string, string>();
        }
    }

    public void SetCustomData(string key, string value)
    {
        // A new key always marks the profile dirty, while an existing key does so only when its
        // value differs, and |= keeps an earlier change pending. For example, setting "a" to "1"
        // twice after a sync leaves the flag clear on the second call.
        if (!CustomData.ContainsKey(key))
        {
            isDirty = true;
            CustomData.Add(key, value);
        }
        else
        {
            isDirty |= (CustomData[key] != value);
            CustomData[key] = value;
        }
    }

    public bool TryGetCustomData(string key, out string value)
    {
        return CustomData.TryGetValue(key, out value);
    }

    public Dictionary<string, string>.Enumerator GetCustomEnumerator()
    {
        // The enumerator walks the live dictionary, so adding a new key through SetCustomData
        // during enumeration makes the next MoveNext throw.
        return CustomData.GetEnumerator();
    }

    public void SyncIfDirty(Action<bool> callback)
    {
        // When nothing has changed, the callback is never called. The flag is cleared as soon as
        // SyncRemote is started, not when it reports back.
        if (isDirty)
            SyncRemote(callback);
        isDirty = false;
    }

    public string UserNameText
    {
        set
        {
            if (UserName != value)
            {
                UserName = value;
                isDirty = true;
            }
        }
    }

    public Texture2D AvatarTexture
    {
        set
        {
            if (Avatar != value)
            {
                Avatar = value;
                isDirty = true;
            }
        }
    }

    public AvatarKind BadgeValue
    {
        set
        {
            if (Badge != value)
            {
                Badge = value;
                RefreshIcon();
            }
        }
    }

    /// <summary>
    /// No profile holds a friend list, so no user is a friend.
    /// </summary>
    public bool IsFriend(string userId)
    {
        return false;
    }

    protected abstract void RefreshIcon();
}
