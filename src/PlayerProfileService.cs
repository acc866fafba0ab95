/*
 * Provides a local, offline profile platform. Initialize builds the leaderboard table and user
 * cache, then either creates a fresh local user or loads the current one, so it must run before
 * any other call. Profile setters change that single localUser in place, and only the name setters
 * also save it through the user cache. Initialize, Refresh and the setters report true to their
 * callbacks at once.
 */
using System.Collections.Generic;

public class PlayerProfileService : ISocialPlatform {

	private const int MaxEntries = 500;

	private LocalUser localUser;
    private LocalUserCache userCache;
    private Dictionary<string, ILeaderboard> leaderboards;
    /// <summary>
    /// Set at construction; decides in Initialize whether the profile is created or loaded.
    /// </summary>
    private bool createNewUser;

	public PlayerProfileService(bool createNewUser) {
		this.createNewUser = createNewUser;
	}

	public bool SupportsLocalSave {
		get { return true; }
	}

	public bool RequiresNetwork {
		get { return false; }
	}

	public bool IsGuestAllowed {
		get { return false; }
	}

	public bool HasRemoteSync {
		get { return false; }
	}

	public bool AllowsRename {
		get { return false; }
	}

	public bool SupportsAvatars {
		get { return true; }
	}

	public bool IsCloudBacked {
		get { return false; }
	}

	public bool IsEncrypted {
		get { return false; }
	}

	public float ProgressWeight {
		get { return 1f; }
	}

	public bool IsInitialized { get; private set; }

	public void Initialize(System.Action<bool> callback) {
		// Both tables are built here, so leaderboard and other-user lookups need Initialize to run
		// first.
		leaderboards = new Dictionary<string, ILeaderboard>();
        userCache = new LocalUserCache(this);
		if (createNewUser)
        {
            CreateNewUser();
        }
        else
        {
            LoadCurrentUser();
        }
        IsInitialized = true;
        callback(true);
	}

	public void Refresh(System.Action<bool> callback) {
        // Refresh ignores createNewUser and replaces the profile with a new, unsaved one each
        // time.
        CreateNewUser();
        callback(true);
	}

    private void CreateNewUser()
    {
        localUser = LocalUser.CreateNew();
	}

    private void LoadCurrentUser()
    {
        localUser = LocalUser.LoadCurrent();
	}

	public bool IsAuthenticated {
		get { return false; }
	}

	public bool SupportsFriends {
		get { return false; }
	}

	public ILocalUser CurrentProfile {
        get { return localUser; }
	}

	public void GetProfile(System.Action<ILocalUser> callback) {
		callback(localUser);
	}

	public void GetProfile(string userId, System.Action<FetchedProfile> callback) {
		userCache.FetchUser(userId, callback);
	}

	public void SetName(string userName, System.Action<bool> callback) {
        localUser.UserNameText = userName;
		// The whole profile is saved after the name change, not just the name.
		userCache.SaveUser(localUser);
		callback(true);
	}

	public void SetAvatarInfo(AvatarKind avatarKind, System.Action<bool> callback) {
        // Unlike the name setters, avatar and portrait changes are not passed to SaveUser.
        localUser.BadgeValue = avatarKind;
        callback(true);
	}

	public void SetPortrait(UnityEngine.Texture2D portrait, System.Action<bool> callback) {
        localUser.AvatarTexture = portrait;
		callback(true);
	}

	public void SetDisplayNameAndTag(string displayName, string tag, System.Action<bool> callback) {
        localUser.SetCustomData(displayName, tag);
		userCache.SaveUser(localUser);
		callback(true);
	}

	public ILeaderboard GetOrCreateOperation(string boardName, CacheStorage cacheStorage) {
		ILeaderboard leaderboard;
		// A hit returns the stored board; a miss builds a new global-scope UnsupportedLeaderboard
		// that is not added to the table, so repeated misses yield separate instances.
		if (leaderboards.TryGetValue(boardName, out leaderboard)) {
			return leaderboard;
		} 
		return new UnsupportedLeaderboard(boardName, cacheStorage, LeaderboardScope.Global, this);
	}

	public LeaderboardEntry CreateScoreEntry(long score, int tier) {
		// The tier argument is ignored; the entry is always recorded under the current profile's
		// id with the local time.
		return new RemoteScore(-1, score, CurrentProfile.UserId, System.DateTime.Now);
	}
}
