/*
 * Keeps reusable copies of one prefab under a group object in a chosen scene, handing them out
 * with Acquire and taking them back with Release. A callback given at Acquire runs when that copy
 * is released. Released copies go to the end of the available list and Acquire takes from the
 * front. When that list is empty, a new copy is made only if growth is allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectPool
{
    private List<PooledItem> m_active;
    private List<GameObject> m_available;
    private bool m_deactivateOnRelease, m_canGrow;
    private GameObject m_prefab;
    private Transform m_group;
    private Scene m_scene;

    /// <summary>
    /// Prewarming sets the prefab's own active state so copies are created already in their
    /// released state. The final acquire and release leaves at least one instance available, unless
    /// the pool starts empty and may not grow.
    /// </summary>
    public ObjectPool(GameObject prefab, int capacity, Scene scene, bool prewarm = false, bool deactivateOnRelease = true, bool canGrow = true) { m_active = new List<PooledItem>(capacity); m_available = new List<GameObject>(capacity); m_prefab = prefab; m_deactivateOnRelease = deactivateOnRelease; m_canGrow = canGrow; m_group = new GameObject(m_prefab.name + "_runTime_group").transform; m_group.position = Vector3.zero; m_group.rotation = Quaternion.identity; SceneManager.MoveGameObjectToScene(m_group.gameObject, scene); if (prewarm) { prefab.SetActive(!m_deactivateOnRelease); for (int i = 0; i < capacity; i++) m_available.Add(CreateInstance()); } GameObject first = Acquire(null); if (first != null) { first.SetActive(false); Release(0); } }
    /// <summary>
    /// Destroys every copy and the group, and clears the prefab reference.
    /// </summary>
    public void DestroyAll() { foreach (PooledItem item in m_active) Object.Destroy(item.Instance); foreach (GameObject instance in m_available) Object.Destroy(instance); m_active.Clear(); m_available.Clear(); Object.Destroy(m_group.gameObject); m_prefab = null; }
    /// <summary>
    /// Walks backward so removing by index skips no item; returns the active count from before any
    /// release.
    /// </summary>
    public int ReleaseMatching(System.Func<GameObject, bool> keep) { int count = m_active.Count; for (int i = m_active.Count - 1; i >= 0; i--) if (!keep.Invoke(m_active[i].Instance)) Release(i); return count; }
    private GameObject CreateInstance() { GameObject instance = Object.Instantiate(m_prefab); instance.transform.SetParent(m_group, true); return instance; }
    /// <summary>
    /// Returns null when nothing is available and growth is off.
    /// </summary>
    public GameObject Acquire(System.Action onRelease) { if (m_available.Count > 0) { GameObject instance = m_available[0]; m_available.RemoveAt(0); m_active.Add(new PooledItem(instance, onRelease)); instance.SetActive(true); return instance; } if (m_canGrow) { GameObject created = CreateInstance(); m_active.Add(new PooledItem(created, onRelease)); created.SetActive(true); return created; } return null; }
    /// <summary>
    /// An object that is not currently handed out is ignored.
    /// </summary>
    public void Release(GameObject target) { int index = m_active.FindIndex(item => item.Instance.Equals(target)); if (index >= 0) Release(index); }
    /// <summary>
    /// The release callback runs before the object's active state changes.
    /// </summary>
    private void Release(int index) { m_active[index].OnRelease(); GameObject instance = m_active[index].Instance; m_active.RemoveAt(index); instance.SetActive(!m_deactivateOnRelease); m_available.Add(instance); }
    /// <summary>
    /// A null callback becomes an empty action, so Release can invoke it without a check.
    /// </summary>
    private struct PooledItem { public GameObject Instance; public System.Action OnRelease; public PooledItem(GameObject instance, System.Action onRelease) { Instance = instance; OnRelease = onRelease ?? (()=>{ }); } 
    }
}
