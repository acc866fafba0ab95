/*
 * Loads user profiles for UserCacheBase through SocialApiClient.GetUserProfiles. A reply whose
 * length differs from the number of requested ids is passed on as null.
 */
using System;
using UnityEngine;

public class ProfileFetcher : UserCacheBase
{
    public ProfileFetcher(ISocialPlatform caller)
    {
        Initialize(caller);
    }

    protected override void LoadUser(string id, Action<ILocalUser> callback)
    {
        // For a single load the requested id is also sent as the requesting id.
        SocialApiClient.GetUserProfiles(id, new string[] { id }, delegate (UserProfile[] players)
        {
            if (players.Length == 1)
            {
                callback(players[0]);
            }
            else
            {
                callback(null);
            }
        });
    }

    protected override void LoadUsers(string[] ids, Action<FetchedProfile[]> callback)
    {
        // Get the user directly
        SocialApiClient.GetUserProfiles(Platform.CurrentProfile.UserId, ids, delegate (UserProfile[] players)
        {
            // One missing profile discards the whole batch; for 3 ids and 2 results the callback
            // gets null.
            if (players.Length == ids.Length)
                callback(players);
            else
                callback(null);
        });
    }
}
