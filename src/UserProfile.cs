/*
 * Player profile used both for the signed-in user and for fetched players; it pushes changes to
 * the server through SocialApiClient. A profile with an empty id never contacts the server.
 */
using Pelnevia.Framework.Social;
using System;
using System.Collections.Generic;

public class UserProfile : PlayerProfileBase, FetchedProfile, ILocalUser
{
    public UserProfile(string id)
    {
        UserId = id;
    }

    public UserProfile(string id, string name, string title, AvatarKind kind, Pelnevia.Framework.Social.UserLeaderboardIcon leaderboardIcon)
    {
        Initialize(id, name, title, kind, leaderboardIcon);
    }

    public UserProfile(FetchedProfile copyPlayer)
    {
        // Copies the id, name, title, badge and leaderboard icon, then each custom key/value pair
        // from the source.
        Initialize(copyPlayer.UserId, copyPlayer.UserName, copyPlayer.Title, copyPlayer.Badge, copyPlayer.LeaderboardIcon);

        Dictionary<string, string>.Enumerator e = copyPlayer.GetCustomEnumerator();

        while (e.MoveNext())
        {
            SetCustomData(e.Current.Key, e.Current.Value);
        }
    }

    /// <summary>
    /// For UserId "42" this gives "Player 42".
    /// </summary>
    public override string DefaultTypeName { get { return "Player " + UserId; } }

    protected override void SyncRemote(Action<bool> callback)
    {
        // Early out if id is empty (shouldn't ever be true)
        if (string.IsNullOrEmpty(UserId))
        {
            // Fails without a server call, for example on the empty-id profile SocialService holds
            // before login.
            callback(false);
            return;
        }

        SocialApiClient.UpdateProfile(this, callback);
    }

    protected override void RefreshIcon()
    {
        // Early out if id is empty (shouldn't ever be true)
        if (string.IsNullOrEmpty(UserId))
        {
            return;
        }

        // The update result is ignored.
        SocialApiClient.UpdateState(this, delegate (bool value) { });
    }
}
