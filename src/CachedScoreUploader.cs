/*
 * Serves leaderboard pages, counts and score requests for one board, putting a per-scope entry
 * cache in front of queries that subclasses provide. Reads go through ReadEntries. It answers from
 * the scope's cache when that cache holds a full page, and otherwise calls QueryEntries and stores
 * whatever comes back. Uploads build an entry through EntryFactory, offer it to every cache
 * through ClearIfStale, and then call UploadEntry. Subclasses must call Init before any other
 * member, because the four caches and EntryFactory stay null until then.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// Represents an implementation of a leaderboard and can serve multiple different ones
/// </summary>
public abstract class CachedScoreUploader
{
    #region Private members
    /// <summary>
    /// There is one cache per scope kind. GetCache picks among them, while UploadScore and
    /// ClearCaches act on all four together.
    /// </summary>
    private EntryCache playerCache;
    private EntryCache friendsCache;
    private EntryCache globalCache;
    private EntryCache defaultCache;
    #endregion
    #region Public properties
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ISocialPlatform entryFactory;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string boardName;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CacheStorage storage;
    public ISocialPlatform EntryFactory { get => entryFactory; private set => entryFactory = value; }
    /// <summary>
    /// User readable name for the leaderboard
    /// </summary>
    public string BoardName { get => boardName; private set => boardName = value; }
    public CacheStorage Storage { get => storage; private set => storage = value; }
    #endregion
    public void GetEntries(ScoreRange range, LeaderboardScope scope, Action<List<LeaderboardEntry>> callback)
    {
        ReadEntries(range, scope, callback);
    }

    public void GetCount(LeaderboardScope scope, Action<long> callback)
    {
        QueryCount(scope, callback);
    }

    public void FetchScore(LeaderboardScope scope, Action<long> callback)
    {
        // FetchScore and PostScore differ only in the score argument: null here, and the posted
        // value in PostScore.
        RequestScore(scope, callback, null);
    }

    public void PostScore(long score, LeaderboardScope scope, Action<long> callback)
    {
        RequestScore(scope, callback, score);
    }

    public void UploadScore(long score, int tier, bool force, Action<bool> callback)
    {
        // Each of the four caches is offered the new entry before the upload begins, not after it
        // succeeds, so this step runs even when the upload later fails.
        LeaderboardEntry entry = EntryFactory.CreateScoreEntry(score, tier);
        playerCache.ClearIfStale(entry);
        friendsCache.ClearIfStale(entry);
        globalCache.ClearIfStale(entry);
        defaultCache.ClearIfStale(entry);
        UploadEntry(entry, (success) =>
        {
            // A failure goes through OnUploadFailed, which logs and reports false. A success
            // passes true straight through.
            if (!success)
            {
                OnUploadFailed(callback);
            }
            else
            {
                callback(success);
            }
        });
    }

    protected abstract void QueryEntries(
        ScoreRange range,
        LeaderboardScope scope,
        Action<List<LeaderboardEntry>> callback);
    protected abstract void QueryCount(LeaderboardScope scope, Action<long> callback);
    protected abstract void RequestScore(LeaderboardScope scope, Action<long> callback, long? score);
    protected abstract void UploadEntry(
        LeaderboardEntry entry,
        Action<bool> callback);

    /// <summary>
    /// The constructor leaves every field null, so Init must follow before the object is used.
    /// </summary>
    protected CachedScoreUploader()
    {
    }

    protected void Init(
        ISocialPlatform factory,
        string name,
        CacheStorage cacheStorage)
    {
        EntryFactory = factory;
        // All four caches are built on the same storage object.
        playerCache = new EntryCache(cacheStorage);
        friendsCache = new EntryCache(cacheStorage);
        globalCache = new EntryCache(cacheStorage);
        defaultCache = new EntryCache(cacheStorage);
        BoardName = name;
        Storage = cacheStorage;
    }

    protected void ReadEntries(
        ScoreRange range,
        LeaderboardScope scope,
        Action<List<LeaderboardEntry>> callback)
    {
        // A cache hit calls back synchronously, before ReadEntries returns. A miss calls back
        // whenever QueryEntries answers.
        if (HasCachedPage(range, scope))
        {
            callback(GetCachedPage(range, scope));
        }
        else
        {
            QueryEntries(range, scope, entries =>
            {
                OnEntriesReceived(range, scope, entries, callback);
            });
        }
    }

    private void OnEntriesReceived(
        ScoreRange range,
        LeaderboardScope scope,
        List<LeaderboardEntry> entries,
        Action<List<LeaderboardEntry>> callback)
    {
        // Entries are stored even when they do not fill the requested range, leaving gaps that
        // HasFullPage later checks for. A refused or failed query (null) fills nothing.
        if (entries != null)
            GetCache(scope).PopulateWithGaps(entries);
        callback(entries);
    }

    private void OnUploadFailed(Action<bool> callback)
    {
        GameLog.LogVerbose(LogCategory.Leaderboards, "Score Upload failed, Caching/Retry not implemented yet!");
        callback(false);
    }

    /// <summary>
    /// Empties the entries of all four caches but keeps the board name, factory and storage.
    /// </summary>
    public void ClearCaches()
    {
        playerCache.ClearEntries();
        friendsCache.ClearEntries();
        globalCache.ClearEntries();
        defaultCache.ClearEntries();
    }

    private bool HasCachedPage(ScoreRange range, LeaderboardScope scope)
    {
        return GetCache(scope).HasFullPage(range, scope, EntryFactory);
    }

    private List<LeaderboardEntry> GetCachedPage(ScoreRange range, LeaderboardScope scope)
    {
        return GetCache(scope).GetPage(range, scope, EntryFactory);
    }

    private EntryCache GetCache(LeaderboardScope scope)
    {
        // Scope is a flag set and the checks run in order, so a scope with several bits lands in
        // the first matching cache. AroundPlayer | Friends uses playerCache, Friends | Global uses
        // friendsCache, and a scope with none of the three bits uses defaultCache.
        if (IsPlayerScope(scope))
        {
            return playerCache;
        }
        else if (IsFriendsScope(scope))
        {
            return friendsCache;
        }
        else if (IsGlobalScope(scope))
        {
            return globalCache;
        }
        return defaultCache;
    }

    private bool IsPlayerScope(LeaderboardScope scope)
    {
        return (scope & LeaderboardScope.AroundPlayer) > 0;
    }
    private bool IsFriendsScope(LeaderboardScope scope)
    {
        return (scope & LeaderboardScope.Friends) > 0;
    }

    private bool IsGlobalScope(LeaderboardScope scope)
    {
        return (scope & LeaderboardScope.Global) > 0;
    }
}
