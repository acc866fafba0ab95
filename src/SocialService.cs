using Pelnevia.Framework.EventSystem;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Platform backed by stored credentials; leaderboards are cached per key for the lifetime of this
/// instance.
/// </summary>
public class SocialService : ISocialPlatform
{
    private ILocalUser _activePlayer;
    private IUserStore _playerKeys;
    private Dictionary<string, ILeaderboard> _globalLeaderboards;
    private ProfileFetcher _playerDownloader;
    /// <summary>
    /// Counts logins with existing keys, so a later new-user creation is reported as a recreation.
    /// </summary>
    private int _playerReworked = 0;

    // So the number of times this has to repeat doubles, meaning the delay looks something like
    // 0.5 s, 1 s, 2 s... and so on! Because who knows how long services will take to reconnect!
    private float _delay = 0.5f;

    /// <summary>
    /// Starts with an empty-id profile, which stays until authentication replaces it.
    /// </summary>
    public SocialService(string gameKey, IUserStore playerKeys)
    {
        _playerKeys = playerKeys;
        // init users and online stuff!
        _activePlayer = new UserProfile(string.Empty);
        _globalLeaderboards = new Dictionary<string, ILeaderboard>();
        _playerDownloader = new ProfileFetcher(this);

        SocialApiClient.SetGameId(gameKey);
    }

    public bool SupportsLeaderboards { get { return true; } }

    public bool SupportsProfiles { get { return true; } }

    public bool SupportsAchievements { get { return false; } }

    public bool SupportsFriends { get { return false; } }

    public bool SupportsSharing { get { return false; } }

    public bool SupportsSignOut { get { return true; } }

    public bool SupportsCustomAvatar { get { return false; } }

    public bool SupportsAchievementsUi { get { return false; } }

    public float RequestTimeout { get { return 5f; } }

    public bool IsAuthenticated { get; private set; }

    /// <summary>
    /// The public method to start the process of logging into the leaderboard service. It will do it's best to either create a new player fresh
    /// or function off of the keys already given
    /// </summary>
    /// <param name="callback"></param>
    public void Login(Action<bool> callback)
    {
        // Reset to not connected, because we are attempting to log in!
        IsAuthenticated = false;

        // Early out if we currently have no key
        string userId = _playerKeys.UserId;
        // No stored id means first run or cleared credentials, so a fresh anonymous player is
        // requested.
        if (string.IsNullOrEmpty(userId))
        {
            CreateNewPlayer(callback);
        }

        // Only try to login if there is already a user key
        else
        {
            // Increase the rotation key
            _playerReworked++;
            CreateLocalPlayer(userId, _playerKeys.UserKey, delegate (bool success)
            {
                if (success)
                {
                    EventBus.Trigger(EventType_Analytics.PelneviaSocial_LoginSuccess);
                    callback(success);
                }
                else
                {
                    // Failed keys are cleared before the retry, so the next Login takes the
                    // new-player path. The callback is not invoked on failure; it only fires once
                    // a retry succeeds.
                    EventBus.Trigger(EventType_Analytics.PelneviaSocial_LoginFailed);
                    _playerKeys.ClearCredentials();
                    GameTimeController.CallAfter(delegate { Login(callback); }, _delay);
                    // Delay doubles after each failure and is never reset: 0.5 s, then 1 s, 2 s, 4
                    // s.
                    _delay *= 2f;
                }
            });
        }
    }

    /// <summary>
    /// Simply makes the User login again, regardless of whether they are currently online.
    /// </summary>
    /// <param name="callback"></param>
    public void ResetLogin(Action<bool> callback)
    {
        // Clearing both keys forces Login to create a new player.
        IsAuthenticated = false;

        // Remove player keys
        _playerKeys.UserId = string.Empty;
        _playerKeys.UserKey = string.Empty;

        Login(callback);
    }

    private void CreateNewPlayer(Action<bool> callback)
    {
        if (_playerReworked > 0)
        {
            EventBus.Trigger(EventType_Analytics.PelneviaSocial_RecreateUser);
        }
        else
        {
            EventBus.Trigger(EventType_Analytics.PelneviaSocial_CreateNewUser);
        }

        // Credentials arrive as "id&key"; parsing happens in ApplyNewPlayerCredentials.
        SocialApiClient.RequestNewUserId(delegate (string credentials) { ApplyNewPlayerCredentials(credentials, callback); });
    }

    private void ApplyNewPlayerCredentials(string credentials, Action<bool> callback)
    {
        // Splits at the first ampersand: "12&ab" gives id "12" and key "ab". A string with no
        // ampersand makes IndexOf return -1 and Substring throw.
        string userId = credentials.Substring(0, credentials.IndexOf('&'));
        string userKey = credentials.Substring(userId.Length + 1);
        // Keys are persisted before authenticating, so a later login can reuse them.
        _playerKeys.UserId = userId;
        _playerKeys.UserKey = userKey;
        _activePlayer = new UserProfile(userId);
        CreateLocalPlayer(userId, userKey, callback);
    }

    private void CreateLocalPlayer(string userId, string userKey, Action<bool> callback)
    {
        GameLog.Log(LogCategory.Social, "Using local userID: {0}", userId);
        // Profile is replaced with a bare id first; OnAuthenticated needs that id to load the full
        // profile.
        _activePlayer = new UserProfile(userId);
        SocialApiClient.Authenticate(userId, userKey, delegate (bool success) { OnAuthenticated(success, callback); });
    }

    private void OnAuthenticated(bool success, Action<bool> callback)
    {
        // Set before LoadProfile, which refuses to fetch unless authenticated.
        IsAuthenticated = success;
        if (success)
        {
            LoadProfile(_activePlayer.UserId, delegate (FetchedProfile profile) { SetActiveProfile(profile, callback); });
        }
        else
        {
            callback(false);
        }
    }

    private void SetActiveProfile(FetchedProfile profile, Action<bool> callback)
    {
        // Copied into a new local profile so custom data and edits belong to this instance.
        _activePlayer = new UserProfile(profile);
        callback(true);
    }

    public ILocalUser CurrentProfile { get { return _activePlayer; } }

    /// <summary>
    /// Pass information to this user manager to load a new user by ID. Any callbacks should still be made.
    /// </summary>
    /// <param name="userID"></param>
    public void LoadProfile(string userID, Action<FetchedProfile> callback)
    {
        if (!IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot load profile by ID -> not connected / authenticated!");
            // Returns an empty-id profile instead of null so the callback always receives an
            // object.
            callback(new UserProfile(string.Empty));
            return;
        }

        _playerDownloader.FetchUser(userID, callback);
    }

    public void UpdateProfile(string newName, Action<bool> callback)
    {
        // Early out if we're not logged in
        if (!IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot update profile -> not connected / authenticated!");
            callback(false);
            return;
        }

        // We want to update the UI before updating the server, because of reworked users.
        _activePlayer.UserNameText = newName;

        // Update name of player
        _activePlayer.SyncIfDirty(callback);
        // Forced refetch refreshes the cached copy of the local user after the rename.
        _playerDownloader.FetchUser(_activePlayer.UserId, true, delegate (FetchedProfile player) { });
    }

    public void UpdateProfile(AvatarKind updatedIcon, Action<bool> callback)
    {
        // Early out if we're not logged in
        if (!IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot update profile -> not connected / authenticated!");
            callback(false);
            return;
        }

        // SyncIfDirty only sends when a value actually changed.
        _activePlayer.BadgeValue = updatedIcon;
        _activePlayer.SyncIfDirty(callback);
    }

    /// <summary>
    /// Updates the the user to include their new profile picture.
    /// </summary>
    /// <param name="pic"></param>
    public void UpdateProfile(Texture2D pic, Action<bool> callback)
    {
        // Early out if we're not logged in
        if (!IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot update profile -> not connected / authenticated!");
            callback(false);
            return;
        }

        _activePlayer.AvatarTexture = pic;
        _activePlayer.SyncIfDirty(callback);
    }

    /// <summary>
    /// Update a particular entry pair for the user, in case you have it!
    /// </summary>
    /// <param name="key">The custom key being queried on the user's account.</param>
    /// <param name="value">The new value it is to be. Value should always be a string, that can be parsed to another type if need be.</param>
    public void SetProfileField(string key, string value, Action<bool> callback)
    {
        // Early out if we're not logged in
        if (!IsAuthenticated)
        {
            GameLog.Log(LogCategory.Social, "Cannot update profile -> not connected / authenticated!");
            callback(false);
            return;
        }

        _activePlayer.SetCustomData(key, value);
        _activePlayer.SyncIfDirty(callback);
    }

    public ILeaderboard GetLeaderboard(string leaderboardKey, CacheStorage storage)
    {
        ILeaderboard board;
        // Returns the cached board for a known key; a storage passed later for the same key is
        // ignored.
        if (_globalLeaderboards.TryGetValue(leaderboardKey, out board))
        {
            return board;
        }

        board = new Leaderboard(leaderboardKey, storage, this);
        _globalLeaderboards.Add(leaderboardKey, board);
        return board;
    }

    public LeaderboardEntry CreateScoreEntry(long score, int tier)
    {
        // Rank -1 marks an unranked entry; the player id goes in the name slot, per RankedScore's
        // field mapping.
        return new RankedScore(-1, score, _activePlayer.UserId, tier, DateTime.Now);
    }
}
