using UnityEngine;

/// <summary>
/// One component of type T for the whole app. Instance returns the registered one, or finds one
/// already in the scene, or creates a new GameObject named after T holding it. A destroyed
/// instance compares equal to null (the engine's fake null), so it is replaced on the next access.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (!exists)
            {
                EnsureExists(null);
            }
            return mInstance;
        }
    }

    public static bool exists
    {
        get
        {
            if (mInstance == null)
            {
                // Picks up one that was added without going through this class, e.g. by a scene.
                mInstance = FindObjectOfType<T>();
            }
            return mInstance != null;
        }
    }

    /// <summary>
    /// Creates a child of parent (or a root object when parent is null) holding T, if none exists.
    /// </summary>
    public static T EnsureExists(GameObject parent)
    {
        if (exists)
        {
            return mInstance;
        }
        GameObject go = new GameObject(typeof(T).Name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        T instance = go.AddComponent<T>();
        // Awake may already have registered it (PersistentSingleton).
        if (mInstance == null)
        {
            mInstance = instance;
        }
        return mInstance;
    }

    /// <summary>
    /// Instantiates the prefab of that name from Resources under parent (root when null) and takes
    /// its T, if none exists.
    /// </summary>
    public static T EnsurePrefab(string prefabName, GameObject parent)
    {
        if (exists)
        {
            return mInstance;
        }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        GameObject go = (parent != null) ? Instantiate(prefab, parent.transform) : Instantiate(prefab);
        T instance = go.GetComponent<T>();
        if (mInstance == null)
        {
            mInstance = instance;
        }
        return mInstance;
    }

    /// <summary>
    /// Makes this component the instance (called from a subclass's Awake).
    /// </summary>
    protected void RegisterInstance()
    {
        mInstance = this as T;
    }
}
