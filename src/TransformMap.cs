/*
 * Singleton that maps driver transforms to their counterparts under a cached root. Setup stores
 * both roots and builds the map. Each TransformFollower's driver instance ID is keyed to the
 * cached transform that has the follower's name, and GetMapped then answers lookups against that
 * map.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches the missing parts of a ragdoll once instantiated.
/// </summary>
public class TransformMap
{
    #region Vars
    static TransformMap instance;

    Transform cachedRoot, followerRoot;

    Dictionary<int, Transform> map;

    bool initialized;

    private TransformMap()
    {
        initialized = false;
    }

    #endregion

    static TransformMap Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TransformMap();
            }

            return instance;
        }
    }

    public static void Setup(Transform cached, Transform followers)
    {
        Instance.cachedRoot = cached;
        Instance.followerRoot = followers;

        Instance.Build();
    }

    public static Transform GetMapped(Transform driver)
    {
        return Instance.Lookup(driver);
    }

    public void Build()
    {
        map = new Dictionary<int, Transform>();

        var followerComponents = followerRoot.GetComponentsInChildren<TransformFollower>();
        for (int i = 0; i < followerComponents.Length; ++i)
        {
            // map.Add throws if two followers share one driver.
            int id = followerComponents[i].Driver.GetInstanceID();

            Transform found = cachedRoot.FindTransformByNameInHierarchy(followerComponents[i].name);
            map.Add(id, found);
        }

        // Pose syncs are initialized only after the map is filled, because their Initialize calls
        // GetMapped.
        var poseSyncs = followerRoot.GetComponentsInChildren<RagdollPoseSync>();
        for (int i = 0; i < poseSyncs.Length; ++i)
        {
            poseSyncs[i].Initialize();
        }
    }

    /// <summary>
    /// Returns the corresponding transform from the cached ragdoll, or null if it can't find one.
    /// </summary>
    Transform Lookup(Transform driver)
    {
        Transform result = null;
        int id = driver.GetInstanceID();
        // An unmapped driver leaves result null. map is created only in Build, so Setup must have
        // run first.
        map.TryGetValue(id, out result);
        return result;
    }
}
