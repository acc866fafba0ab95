/// <summary>
/// Extension helpers for components, rects, resolutions and transform hierarchies. The component
/// helpers all start from GetComponentsInChildren, so they include the target itself and, by
/// Unity's default, skip inactive objects. Every Rect overload ends in the four-bound version,
/// which widens each edge independently.
/// </summary>
public static class Extensions {
    public static T GetComponent<T>(this UnityEngine.Component target, bool createIfNotFound)where T : UnityEngine.Component {
        T component = target.GetComponent<T>();
        if (component == null && createIfNotFound) {
            component = target.gameObject.AddComponent<T>();
        }
        return component;
    }
    public static T GetComponent<T>(this UnityEngine.GameObject target, bool createIfNotFound)where T : UnityEngine.Component {
        T component = target.GetComponent<T>();
        if (component == null && createIfNotFound) {
            component = target.AddComponent<T>();
        }
        return component;
    }
    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so the components are still found for
    /// the rest of this frame.
    /// </summary>
    public static void RemoveComponentsInChildren<T>(this UnityEngine.GameObject target)where T : UnityEngine.Component {
        T[] components = target.GetComponentsInChildren<T>();
        int i = 0;
        for (; i < components.Length; i++) {
            UnityEngine.Object.Destroy(components[i]);
        }
    }
    public static void DisableComponentsInChildren<T>(this UnityEngine.GameObject target)where T : UnityEngine.Component {
        T[] components = target.GetComponentsInChildren<T>();
        System.Type type = typeof (T);
        // Component itself has no enabled property, so it is looked up by reflection on T; for a
        // type without a public one, such as Transform, nothing is changed.
        System.Reflection.PropertyInfo enabledProperty = type.GetProperty("enabled", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
        if (enabledProperty != null) {
            for (int i = 0; i < components.Length; i++) {
                enabledProperty.SetValue(components[i], false, null);
            }
        }
    }
    public static void EnableComponentsInChildren<T>(this UnityEngine.GameObject target)where T : UnityEngine.Component {
        T[] components = target.GetComponentsInChildren<T>();
        System.Type type = typeof (T);
        System.Reflection.PropertyInfo enabledProperty = type.GetProperty("enabled", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
        if (enabledProperty != null) {
            for (int i = 0; i < components.Length; i++) {
                enabledProperty.SetValue(components[i], true, null);
            }
        }
    }
    /// <summary>
    /// This sets the active state of the GameObjects that hold the components, not of the
    /// components, and can include the target itself.
    /// </summary>
    public static void SetActiveWithComponentsInChildren<T>(this UnityEngine.GameObject target, bool active)where T : UnityEngine.Component {
        T[] components = target.GetComponentsInChildren<T>();
        for (int i = 0; i < components.Length; i++) {
            components[i].gameObject.SetActive(active);
        }
    }
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, UnityEngine.Vector2 position) {
        return encapsulated(target, position.x, position.y);
    }
    /// <summary>
    /// A point is treated as a zero-size rect at (x, y).
    /// </summary>
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, float x, float y) {
        return encapsulated(target, x, x, y, y);
    }
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, UnityEngine.Rect r) {
        return encapsulated(target, r.xMin, r.xMax, r.yMin, r.yMax);
    }
    /// <summary>
    /// Each edge only grows: a rect with x from 0 to 10 and the point x = 15 becomes 0 to 15, and a
    /// point inside leaves it unchanged. Rect is a struct, so the caller's value stays as it was
    /// and only the returned copy is widened.
    /// </summary>
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, float xMin, float xMax, float yMin, float yMax) {
        target.xMin = UnityEngine.Mathf.Min(xMin, target.xMin);
        target.xMax = UnityEngine.Mathf.Max(xMax, target.xMax);
        target.yMin = UnityEngine.Mathf.Min(yMin, target.yMin);
        target.yMax = UnityEngine.Mathf.Max(yMax, target.yMax);
        return target;
    }
    /// <summary>
    /// Written as a.Equals(b), C# binds the struct's own Equals(object) instead, so this comparison
    /// of width, height and refreshRate runs only when called as Extensions.Equals(a, b).
    /// </summary>
    public static bool Equals(this UnityEngine.Resolution self, UnityEngine.Resolution other) {
        return self.width == other.width && self.height == other.height && self.refreshRate == other.refreshRate;
    }
    /// <summary>
    /// Searches depth-first, testing each child before descending into it, so the first match in
    /// child order wins; the root's own name is never compared and null means no match.
    /// </summary>
    public static UnityEngine.Transform FindTransformByNameInHierarchy(this UnityEngine.Transform root, string name) {
        int i = 0;
        for (; i < root.childCount; i++) {
            UnityEngine.Transform child = root.GetChild(i);
            if (child.name == name) {
                return child;
            }
            UnityEngine.Transform found = FindTransformByNameInHierarchy(child, name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }
}
