using System.Collections.Generic;

/// <summary>
/// Base for caches of user profiles fetched from a <see cref="ISocialPlatform"/>.
/// Profile requests made within a short time are collected and loaded in one batch.
/// - E.g.: <see cref="LocalUserCache"/> utilizes ReadWriteCsv to load the users it caches.
/// </summary>
public abstract class UserCacheBase
{
  /// <summary>
  /// Keyed by user id; a later fetch for the same id replaces the stored profile.
  /// </summary>
  private Dictionary<string, FetchedProfile> cachedProfiles;
  private ILocalUser localUser;
  /// <summary>
  /// Callbacks waiting for the next batch, one multicast delegate per user id.
  /// </summary>
  private Dictionary<string, System.Action<FetchedProfile>> pendingCallbacks;

  /// <summary>Loads the profiles of the given users.</summary>
  /// <param name="callback">Method callback to be called once the users are downloaded to complete invocation.</param>
  protected abstract void LoadUsers(string[] userIds, System.Action<FetchedProfile[]> callback);

  /// <summary>
  /// Loads the current user.
  /// </summary>
  /// <param name="callback">Method callback to be called once user is downloaded to complete invocation.</param>
  protected abstract void LoadUser(string userId, System.Action<ILocalUser> callback);

  protected UserCacheBase()
  {
  }

  /// <summary>Getter for service context (e.g. <see cref="LocalUserCache"/> can ignore this field).</summary>
  protected ISocialPlatform Platform { get; private set; }

  /// <summary>Must be called from subclasses (in Constructor)</summary>
  protected void Initialize(ISocialPlatform platform)
  {
    Platform = platform;
    cachedProfiles = new Dictionary<string, FetchedProfile>();
    pendingCallbacks = new Dictionary<string, System.Action<FetchedProfile>>();
    
  }

  /// <summary>
  /// Retrieves current user from social wrapper implementation.
  /// </summary>
  /// <param name="callback">Receives the current user.</param>
  public void GetUser(string userId, System.Action<ILocalUser> callback)
  {
    // The current user is loaded once and then served from memory for every user id passed in.
    if (localUser != null)
    {
      callback.Invoke(localUser);
    }
    else
    {
      LoadUser(userId, delegate(ILocalUser user)
      {
        localUser = user;
        callback.Invoke(user);
      });
    }
  }

  public void FetchUser(string userId, System.Action<FetchedProfile> callback)
  {
    FetchUser(userId, false, callback);
  }

  public void FetchUser(string userId, bool forceRefresh, System.Action<FetchedProfile> callback)
  {
    // A cached profile answers at once unless forceRefresh is set.
    if (!forceRefresh && cachedProfiles.TryGetValue(userId, out var cached))
    {
      callback.Invoke(cached);
      return;
    }
    // The first request after an idle period schedules the batch; later requests before it runs
    // only add their ids to the same load.
    if (pendingCallbacks.Count == 0)
    {
      GameTimeController.CallAfter(delegate
      {
        // The ids are read when the delayed call runs, so requests added during the delay join
        // this batch.
        string[] userIds = new string[pendingCallbacks.Keys.Count];
        pendingCallbacks.Keys.CopyTo(userIds, 0);
        // The batch takes its callbacks along, so a request made while it loads starts the next
        // batch.
        Dictionary<string, System.Action<FetchedProfile>> batch = pendingCallbacks;
        pendingCallbacks = new Dictionary<string, System.Action<FetchedProfile>>();
        LoadUsers(userIds, delegate(FetchedProfile[] profiles)
        {
          CacheUsers(profiles, batch);
        });
      }, 2);
    }
    // Several callers for one id are combined into one delegate and all are invoked with the same
    // profile.
    if (pendingCallbacks.ContainsKey(userId))
    {
      pendingCallbacks[userId] += callback;
    }
    else
    {
      pendingCallbacks.Add(userId, callback);
    }
  }

  /// <summary>
  /// Stores each profile and invokes the callbacks waiting on its id (in the batch's callbacks, or
  /// else the pending ones), then drops all of those callbacks, including those for ids that came
  /// back without a profile.
  /// </summary>
  protected void CacheUsers(FetchedProfile[] profiles, Dictionary<string, System.Action<FetchedProfile>> callbacks = null)
  {
    callbacks = callbacks ?? pendingCallbacks;
    foreach (FetchedProfile profile in profiles)
    {
      if (!cachedProfiles.ContainsKey(profile.UserId))
      {
        cachedProfiles.Add(profile.UserId, profile);
      }
      else
      {
        cachedProfiles[profile.UserId] = profile;
      }
      if (callbacks.TryGetValue(profile.UserId, out var waiting) && waiting != null)
      {
        waiting.Invoke(profile);
      }
    }
    callbacks.Clear();
  }
}
