using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of a prefab. Spawn takes a recycled instance of the prefab when there is one,
/// Recycle deactivates an instance and keeps it for the next Spawn.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<Component, List<Component>> mPooledByPrefab = new Dictionary<Component, List<Component>>();
    private static Dictionary<Component, Component> mPrefabBySpawned = new Dictionary<Component, Component>();

    public static T Spawn<T>(T prefab, Transform parent) where T : Component
    {
        List<Component> pooled;
        if (!mPooledByPrefab.TryGetValue(prefab, out pooled))
        {
            pooled = new List<Component>();
            mPooledByPrefab[prefab] = pooled;
        }
        T obj = null;
        while (obj == null && pooled.Count > 0)
        {
            // Instances destroyed with their scene compare equal to null and are dropped.
            obj = (T)pooled[pooled.Count - 1];
            pooled.RemoveAt(pooled.Count - 1);
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, parent);
            mPrefabBySpawned[obj] = prefab;
        }
        else
        {
            obj.transform.SetParent(parent, false);
        }
        obj.gameObject.SetActive(true);
        return obj;
    }

    /// <summary>
    /// An object that did not come from Spawn is destroyed instead.
    /// </summary>
    public static void Recycle<T>(this T obj) where T : Component
    {
        Component prefab;
        if (!mPrefabBySpawned.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj.gameObject);
            return;
        }
        obj.gameObject.SetActive(false);
        mPooledByPrefab[prefab].Add(obj);
    }
}
